using System.Collections;
using UnityEngine;

/// <summary>
/// Runs a coroutine on the owner and goes on to the next actions when it ends; the owner must stay
/// active until then.
/// </summary>
public class CoroutineAction : ExecutingAction
{
    private readonly MonoBehaviour owner;
    private readonly IEnumerator routine;

    public CoroutineAction(MonoBehaviour owner, IEnumerator routine)
    {
        this.owner = owner;
        this.routine = routine;
    }

    public override void Execute()
    {
        owner.StartCoroutine(Run());
    }

    private IEnumerator Run()
    {
        while (routine.MoveNext())
        {
            yield return routine.Current;
        }
        InvokeNextActions();
    }
}
