/// <summary>
/// Runs its actions one after another, each starting when the one before it is done; after the
/// last one it goes on to its own next actions.
/// </summary>
public class LinearMultyAction : ExecutingAction
{
    private readonly ExecutingAction[] actions;

    public LinearMultyAction(params ExecutingAction[] actions)
    {
        this.actions = actions;
        for (var i = 0; i < actions.Length - 1; i++)
        {
            actions[i].AddNextAction(actions[i + 1]);
        }
        if (actions.Length > 0)
        {
            actions[actions.Length - 1].AddNextAction(new FunctionalityAction(InvokeNextActions));
        }
    }

    public override void Execute()
    {
        if (actions.Length > 0)
        {
            actions[0].Execute();
        }
        else
        {
            InvokeNextActions();
        }
    }
}
