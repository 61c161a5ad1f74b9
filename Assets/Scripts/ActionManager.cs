/// <summary>
/// Timed actions stepped on the fixed timestep, one for the client (Global.actionManager) and one
/// for each SceneScript. No action is ever added, so a step has nothing to run.
/// </summary>
public class ActionManager
{
    public void Update(float dt)
    {
    }
}
