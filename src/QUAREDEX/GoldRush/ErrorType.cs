namespace QUAREDEX.GoldRush
{
    /// <summary>
    /// Gold bar form checks; each has its own message in GoldBarFoundPresenter.
    /// </summary>
    public enum ErrorType
    {
        WRONG_NAME,
        WRONG_PHONE,
        WRONG_EMAIL
    }
}
