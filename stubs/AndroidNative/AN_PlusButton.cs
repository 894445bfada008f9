// Stand-in for the Android Native plugin's native Google+ button (no native view here): the button is
// a GameObject named "AN_PlusButton" that the host can click (OnClick).
using System;
using UnityEngine;

public class AN_PlusButton
{
    private GameObject view;

    private Vector3 position;

    public AN_PlusButton(string link, AN_PlusBtnSize size, AN_PlusBtnAnnotation annotation)
    {
        Debug.Log("AN_PlusButton: " + link);
    }

    public event Action ButtonClicked;

    public void SetPosition(int x, int y)
    {
        position = new Vector3(x, y, 0f);
        if (view != null)
        {
            view.transform.localPosition = position;
        }
    }

    public void Show()
    {
        if (view == null)
        {
            view = new GameObject("AN_PlusButton");
            UnityEngine.Object.DontDestroyOnLoad(view);
            view.AddComponent<AN_PlusButtonView>().Button = this;
            view.transform.localPosition = position;
        }
        view.SetActive(true);
    }

    public void Hide()
    {
        if (view != null)
        {
            view.SetActive(false);
        }
    }

    internal void Click()
    {
        var handler = ButtonClicked;
        if (handler != null)
        {
            handler();
        }
    }
}
