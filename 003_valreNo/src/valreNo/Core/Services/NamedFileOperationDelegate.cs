namespace valreNo.Core.Services
{
    /// <summary>
    /// The named file operation delegate.
    /// </summary>
    /// <param name="fileName">
    /// The file name.
    /// </param>
    public delegate void NamedFileOperationDelegate(string fileName);
}
