namespace AdvGame.View.Forms.Quest
{
    /// <summary>
    /// Values of AchievementTemplate.IconType read by the quest list: 0 (item) and 1 (resource)
    /// draw the icon by id, Sprite draws the animated sprite of that id.
    /// </summary>
    enum AchievementIconTypes
    {
        Sprite = 2,
    }
}
