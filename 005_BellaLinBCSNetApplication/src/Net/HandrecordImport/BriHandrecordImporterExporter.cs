namespace BellaLin.BCS.Net.Application.Net.HandrecordImport
{
    /// <summary>
    /// Handrecord Importer and Exporter for BRI files
    /// </summary>
    public class BriHandrecordImporterExporter: SwedishHandrecordImporterBase, IHandrecordImport
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="BriHandrecordImporterExporter"/> class.
        /// </summary>
        public BriHandrecordImporterExporter():base(new BriToHandrecordConverter())
        {
            // Each BRI record is 128 characters and holds only card codes.
            _chunksize = 128;
            _exportCardcodesPart = true;
            _exportHandrecordsPart = false;
            _exportDupPart = false;
        }

    }
}
