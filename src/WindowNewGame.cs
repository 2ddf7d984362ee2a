/*
 * Prompt that offers another game: yes opens its store page through a market: URL and closes, no
 * only closes.
 */
using UnityEngine;

public class WindowNewGame : GUIWindow
 {

    public void _YES_()
    {
        _OpenNewGamePage_();
        Close();
    }

     public void _OpenNewGamePage_()
     {
         Application.OpenURL("market://details?id=com.SomeDeveloper.valerun3D");
     }

    public void _NO_()
    {
        Close();
    }
}
