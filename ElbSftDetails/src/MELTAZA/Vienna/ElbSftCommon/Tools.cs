namespace MELTAZA.Vienna.ElbSftCommon
{
    public static class Tools
    {
        /// <summary>
        /// The product's version, "Major.Minor"
        /// </summary>
        public const string ElbSft_Version = "1.6";
    }
}
