/// <summary>
/// A SceneScript's state machine, filled by OnCreateMachine. No scene script adds a state, so the
/// machine has nothing to step, click or draw.
/// </summary>
public class ClientStateMachine
{
    public void Update(float dt)
    {
    }

    public void OnMouseClick(int button)
    {
    }

    public void OnGUI()
    {
    }
}
