namespace _obreto.Helpers
{
    public static class FontConstants
    {
        /// <summary>
        /// Const values are copied into callers at compile time, so rebuild them after changing
        /// this.
        /// </summary>
        public const string Arial = "Arial";
    }
}
