namespace valreNo.Core.Services
{
    #region usings


    #endregion

    /// <summary>
    /// Default value is Inform, since it is the zero member.
    /// </summary>
    public enum FileErrorPolicy
    {
        /// <summary>
        /// The inform.
        /// </summary>
        Inform, 

                    /// <summary>
                    /// The provide alternative.
                    /// </summary>
        ProvideAlternative
    }
}
