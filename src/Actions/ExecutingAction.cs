using System.Collections.Generic;

/// <summary>
/// One step of a chain: Execute starts it, and the step calls InvokeNextActions once it is done.
/// </summary>
public abstract class ExecutingAction
{
    private readonly List<ExecutingAction> nextActions = new List<ExecutingAction>();

    public abstract void Execute();

    public void AddNextAction(ExecutingAction action)
    {
        nextActions.Add(action);
    }

    protected void InvokeNextActions()
    {
        foreach (var action in nextActions)
        {
            action.Execute();
        }
    }
}
