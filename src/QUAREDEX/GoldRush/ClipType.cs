namespace QUAREDEX.GoldRush
{
    /// <summary>
    /// Sound effects that SoundProvider plays by type; ClipData pairs each with its clip.
    /// </summary>
    public enum ClipType
    {
        ButtonClick,
        ButtonClosing,
        ButtonPlay,
        ButtonToogleSettings,
        CheckYourHaul,
        FoundGoldBar,
        MineCleared,
        MoundCleared,
        RankedUp,
        TallyingUpHaul,
        WinterSound
    }
}
