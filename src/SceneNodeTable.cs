/// <summary>
/// Links a scene node to its scene, with an order and ResTime.
/// </summary>
public class SceneNodeTable
{
    public int sceneNodeid;
    public int sceneId;
    public int orderId;
    public int ResTime;
}
