namespace BellaLin.BCS.Net.Application.Net.HandrecordImport
{
    /// <summary>
    /// Handrecord Importer and Exporter for DUP files
    /// </summary>
    public class DupHandrecordImporterExporter: SwedishHandrecordImporterBase, IHandrecordImport
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="DupHandrecordImporterExporter"/> class.
        /// </summary>
        public DupHandrecordImporterExporter():base(new DupToHandrecordConverter())
        {
            // Each DUP record is 156 characters and holds card codes, hands and the board-range
            // part.
            _chunksize = 156;
            _exportCardcodesPart = true;
            _exportHandrecordsPart = true;
            _exportDupPart = true;
        }
    }
}
