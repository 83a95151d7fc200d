namespace BellaLin.BCS.Net.Application.Net.HandrecordImport
{
    /// <summary>
    /// Handrecord Importer and Exporter for DGE files
    /// </summary>
    public class DgeHandrecordImporterExporter: SwedishHandrecordImporterBase, IHandrecordImport
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DgeHandrecordImporterExporter"/> class.
        /// </summary>
        public DgeHandrecordImporterExporter():base(new DgeToHandrecordConverter())
        {
            // Each DGE record is 128 characters and holds only the delimited hands.
            _chunksize = 128;
            _exportCardcodesPart = false;
            _exportHandrecordsPart = true;
            _exportDupPart = false;
        }

    }
}
