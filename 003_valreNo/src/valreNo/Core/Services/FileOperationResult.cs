namespace valreNo.Core.Services
{
    #region usings


    #endregion

    /// <summary>
    /// Die möglichen Ergebnisse einer Dateioperation
    /// </summary>
    public enum FileOperationResult
    {
        /// <summary>
        /// Die Operation wurde erfolgreich ausgeführt
        /// </summary>
        OK,

        /// <summary>
        /// Die Operation schlug fehl
        /// </summary>
        Failed,

            /// <summary>
            /// Die Operation wurde mit einem Alternativstandort erfolgreich ausgeführt
            /// </summary>
        SavedAlternatively
    }
}
