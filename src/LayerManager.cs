/// <summary>
/// The project's physics layers.
/// </summary>
public class LayerManager
{
    public enum E_Layer
    {
        // Landed hair balls; LevelManager.TryClearHairBallForPosition tests only this layer.
        Ignore_Detection_Layer = 9
    }
}
