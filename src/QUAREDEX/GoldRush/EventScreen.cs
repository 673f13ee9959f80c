namespace QUAREDEX.GoldRush
{
    /// <summary>
    /// Analytics screens; GAv4Wrapper sends each member's name, so renaming one changes the report.
    /// </summary>
    public enum EventScreen
    {
        Splash,
        Main_Menu,
        Main_Menu_Winter,
        Settings,
        Gameplay_Mounds,
        Gameplay_Panning,
        Gameplay_Winter,
        Walkthrough_1,
        Walkthrough_2,
        Walkthrough_Panning,
        Tutorial_Digs_Per_Mound,
        Tutorial_Clearing_a_Mine,
        Tutorial_Progress_Explanation,
        Tutorial_Winter
    }
}
