/*
 * Abstract scene base: Start has the subclass build its state machine, each physics step ticks the
 * global action manager, the machine and this scene's action manager in that order, and GUI and
 * mouse clicks go to the machine.
 */
using System;
using UnityEngine;
using Common;


public abstract class SceneScript : MonoBehaviour
{
    public ClientStateMachine machine = new ClientStateMachine();
    public ActionManager actionManager = new ActionManager();
    public Logger log = new Logger();

    private float stepTime = 10;

    // version string such as: r1.11.1
    private string version = string.Format("r{0}.{1}.{2}",Common.GlobalDefine.Version.ToString()[0],
        Common.GlobalDefine.Version.ToString()[1], (Common.GlobalDefine.Version % 100).ToString());

    private bool showError;
    private bool showFPS;


    public virtual void Start()
    {
        OnCreateMachine();
    }

    public virtual void Update()
    {

    }


    public virtual void FixedUpdate()
    {
        Global.actionManager.Update(Time.fixedDeltaTime);
        machine.Update(Time.fixedDeltaTime);
        actionManager.Update(Time.fixedDeltaTime);
    }

    public abstract void OnCreateMachine();

    private void OnMouseClick(int button)
    {
        machine.OnMouseClick(button);
    }

    private void OnGUI()
    {
        machine.OnGUI();

    }

    void OnEnable()
    {

    }

    void OnDisable()
    {
    }


}
