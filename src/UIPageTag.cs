namespace GalriVo.Inverse
{
    /// <summary>
    /// Main menu page indices for UIPageManager.SwitchPage.
    /// </summary>
    public static class UIPageTag
    {
        public const int StorePage = (int)TutorialLauncher.MainMenuPages.StorePage;
    }
}
