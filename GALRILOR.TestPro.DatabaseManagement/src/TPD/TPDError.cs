namespace GALRILOR.TestPro.DatabaseManagement.TPD
{
    /// <summary>
    /// List of possible errors when trying to parse a TPD file (kind of exceptions)
    /// </summary>
    public enum TPDError
    {
        /// <summary>
        /// NoError must stay first, so that a default TPDError means success.
        /// </summary>
        NoError,        //No error at all
        InvalidSize,    //The size of the file is not compatible with TPD format
        VersionIncompatible,    //This file is not compatible with current parser
        NoData,      //Not enough data in the already parsed stream
        InvalidExtension        //File name or path has not expected extension (.tpd)
    }
}
