/*
 * Holds a player's name and number as two public string fields.
 */
namespace BellaLin.BCS.App
{
    public struct PlayerInformation 
    {
        public string Name;
        public string Number;
    }
}
