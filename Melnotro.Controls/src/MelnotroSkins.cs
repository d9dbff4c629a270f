namespace DevExpress.UserSkins
{
    /// <summary>
    /// The project's skin library: Style.Init(skinName) registers its assembly with the skin manager.
    /// </summary>
    public class MelnotroSkins
    {
    }
}
