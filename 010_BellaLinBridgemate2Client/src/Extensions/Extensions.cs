/*
 * Converts player directions between BasSession.Bridgemate2PlayerDirection and B3I_Direction, one
 * compass point at a time, in both directions.
 */
using System;
using BM3Infrastructure.Enums;

namespace BellaLin.Bridgemate2.Client.Extensions {
    internal static class Extensions {
        /// <summary>
        /// Any value that is not one of the four compass points becomes B3I_Direction.None instead
        /// of causing an error, so this direction of the mapping never throws.
        /// </summary>
        internal static B3I_Direction ToBridgemate3Direction(this BasSession.Bridgemate2PlayerDirection direction) {
            switch(direction){
                case BasSession.Bridgemate2PlayerDirection.North: return B3I_Direction.North; 
                case BasSession.Bridgemate2PlayerDirection.East: return B3I_Direction.East; 
                case BasSession.Bridgemate2PlayerDirection.South: return B3I_Direction.South; 
                case BasSession.Bridgemate2PlayerDirection.West: return B3I_Direction.West; 
                default: return B3I_Direction.None;
            }
        }
        /// <summary>
        /// Unlike the reverse mapping, None or any other unmatched value throws
        /// ArgumentOutOfRangeException, so callers must pass one of the four compass points.
        /// </summary>
        internal static BasSession.Bridgemate2PlayerDirection ToBridgemate2Direction(this B3I_Direction direction) {
            switch (direction) {
                case B3I_Direction.North: return BasSession.Bridgemate2PlayerDirection.North;
                case B3I_Direction.East: return BasSession.Bridgemate2PlayerDirection.East;
                case B3I_Direction.South: return BasSession.Bridgemate2PlayerDirection.South;
                case B3I_Direction.West: return BasSession.Bridgemate2PlayerDirection.West;
                default: throw new ArgumentOutOfRangeException(nameof(direction));
            }
        }
    }
}
