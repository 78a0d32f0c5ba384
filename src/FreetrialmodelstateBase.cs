/*
 * Three StateBase subclasses that keep the base OnEnter and have an empty OnExit. Their distinct
 * types let the controller find and register up to three states per model.
 */
using UnityEngine;

public class FreetrialmodelState1 : StateBase
{
    public override void OnEnter()
    {
        base.OnEnter();
    }
    public override void OnExit()
    {

    }
}

public class FreetrialmodelState2 : StateBase
{
    public override void OnEnter()
    {
        base.OnEnter();
    }
    public override void OnExit()
    {
    }
}

public class FreetrialmodelState3 : StateBase
{
    public override void OnEnter()
    {
        base.OnEnter();
    }
    public override void OnExit()
    {

    }
}
