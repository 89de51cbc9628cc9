namespace valreNo.Core.Services
{
    #region usings


    #endregion

    /// <summary>
    /// Delegation für Dateioperationen
    /// </summary>
    public delegate void FileOperationDelegate();
}
