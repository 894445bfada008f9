using System;

/// <summary>
/// Runs a method, then goes straight on to the next actions.
/// </summary>
public class FunctionalityAction : ExecutingAction
{
    private readonly Action action;

    public FunctionalityAction(Action action)
    {
        this.action = action;
    }

    public override void Execute()
    {
        action();
        InvokeNextActions();
    }
}
