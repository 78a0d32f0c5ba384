/*
 * State components that drive two models through StateMgr. The clock states call the clock model's
 * Assemble or Resolve on entry. The elephant's eating and lie-down states fire an animator trigger
 * on entry, and once that clip is 95% played they ask StateMgr to switch to the idle state. The
 * base class each state derives from decides the slot the controller registers it in.
 */
using UnityEngine;

public class FreetrialclockAssemble : FreetrialmodelState1
{
    Ralsario.Freetrail.Freetrialclockmodel boat;
    public override void OnEnter()
    {
        if (boat == null)
        {
            // The model is fetched from the same GameObject on first entry only and then kept.
            boat = GetComponent<Ralsario.Freetrail.Freetrialclockmodel>();
        }
        boat.Assemble();
    }
    public override void OnUpdate()
    {
        base.OnUpdate();
    }
    public override void OnExit()
    {
        base.OnExit();
    }
}

public class FreetrialclockResolve : FreetrialmodelState2
{
    Ralsario.Freetrail.Freetrialclockmodel model;
    public override void OnEnter()
    {
        if (model == null)
        {
            model = GetComponent<Ralsario.Freetrail.Freetrialclockmodel>();
        }
        model.Resolve();
    }
    public override void OnUpdate()
    {
        base.OnUpdate();
    }
    public override void OnExit()
    {
        base.OnExit();
    }
}


public class FreetrialelephantEating : FreetrialmodelState1
{
    public override void OnEnter()
    {
        base.OnEnter();
        // base.OnEnter runs first, and the trigger parameter name must exist in the Animator
        // controller for the transition to fire.
        animator.SetTrigger("idel2eating");
    }
    public override void OnUpdate()
    {

    }
    public override void OnExit()
    {

    }

    private void OnAnimatorMove()
    {
        if (null == animator)
        {
            return;
        }
        // This is checked on each animator update, on layer 0. A normalizedTime of 0.95 means 95%
        // through the clip, for example 1.9 s into a 2 s clip, and at that point control returns
        // to FreetrialelephantIdel.
        AnimatorStateInfo stateinfor = animator.GetCurrentAnimatorStateInfo(0);
        if (stateinfor.IsName("eating"))
        {
            if (stateinfor.normalizedTime >= 0.95f)
            {
                MonoSingleton<StateMgr>.Instance.ChangeState(typeof(FreetrialelephantIdel));
            }
        }
    }

}

public class FreetrialelephantIdel : FreetrialmodelState2
{

    public override void OnEnter()
    {
        base.OnEnter();
    }
    public override void OnExit()
    {

    }
}
public class FreetrialelephantLiedown : FreetrialmodelState3
{
    public override void OnEnter()
    {
        base.OnEnter();
        animator.SetTrigger("idel2liedown");
    }
    public override void OnExit()
    {

    }
    private void OnAnimatorMove()
    {
        if (null == animator)
        {
            return;
        }
        AnimatorStateInfo stateinfor = animator.GetCurrentAnimatorStateInfo(0);
        if (stateinfor.IsName("liedown"))
        {
            if (stateinfor.normalizedTime >= 0.95f)
            {
                MonoSingleton<StateMgr>.Instance.ChangeState(typeof(FreetrialelephantIdel));
            }
        }
    }
}
