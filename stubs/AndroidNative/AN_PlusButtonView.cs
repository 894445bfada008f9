// Stand-in part of the Android Native plugin's Google+ button: the component on the button's
// GameObject that turns a click into the button's ButtonClicked.
using UnityEngine;

public class AN_PlusButtonView : MonoBehaviour
{
    internal AN_PlusButton Button { get; set; }

    private void OnClick()
    {
        if (Button != null)
        {
            Button.Click();
        }
    }
}
