/*
 * Polls Unity's Input each time a property is read, so nothing is stored between frames. Held
 * checks (GetKey, GetButton, axis) are true on every frame the input is down. GetKeyDown checks
 * are true only on the frame of the press.
 */
using UnityEngine;

public class Keys
{
    public static bool left
    {
        get { return Input.GetAxisRaw("Horizontal") < 0f; }
    }

    public static bool right
    {
        get { return Input.GetAxisRaw("Horizontal") > 0f; }
    }

    public static bool attack
    {
        get
        {
            // Mouse y is measured from the bottom of the screen. Clicks in the top tenth, such as
            // y of 900 or more on a 1000-pixel screen, do not count as attacks.
            if (Input.GetMouseButton(0) && Input.mousePosition.y < Screen.height * 0.9f)
                return true;

            return Input.GetKey(KeyCode.Space);
        }
    }

    public static bool jump
    {
        get { return Input.GetButton("Jump"); }
    }

    public static bool select_left
    {
        get { return Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A); }
    }

    public static bool select_right
    {
        get { return Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D); }
    }

    public static bool select
    {
        get
        {
            return Input.GetKeyDown(KeyCode.Space)
                || Input.GetKeyDown(KeyCode.Return)
                || Input.GetKeyDown(KeyCode.KeypadEnter)
                || Input.GetKeyDown(KeyCode.W)
                || Input.GetKeyDown(KeyCode.UpArrow);
        }
    }

    public static bool pause
    {
        get { return Input.GetKeyDown(KeyCode.Pause) || Input.GetKeyDown(KeyCode.P) || Input.GetKeyDown(KeyCode.Escape); }
    }

    public static bool cheat
    {
        get
        {
            // True only while a 4 key and a 2 key are both held, from the number row or the keypad
            // in any mix.
            return (Input.GetKey(KeyCode.Alpha4) || Input.GetKey(KeyCode.Keypad4))
                && (Input.GetKey(KeyCode.Alpha2) || Input.GetKey(KeyCode.Keypad2));
        }
    }

    public static bool spawnBell
    {
        // The 4+2 chord must be held while B is pressed on this frame; the next two cheats work
        // the same way.
        get { return cheat && Input.GetKeyDown(KeyCode.B); }
    }

    public static bool becomeGolden
    {
        get { return cheat && Input.GetKeyDown(KeyCode.G); }
    }

    public static bool becomeSensei
    {
        get { return cheat && Input.GetKeyDown(KeyCode.S); }
    }
}
