/*
 * Sets one character's face and body from string codes. ChangeFace first hides every overlay in
 * emo_parts. For a known face code it then passes one eye key and one mouth key to the two sprite
 * controllers, and may turn an overlay back on. ChangeBody maps a body code to an index for the
 * body controller. The two methods share no state and can be called in either order. Codes are
 * matched exactly and case-sensitively, so an unknown code changes nothing except the overlay
 * reset.
 */
using UnityEngine;

public class CharaSet_Boy : MonoBehaviour
{
    public UI_SpriteController body_parts;
    public UI_SpriteController eye_parts;
    public UI_SpriteController mouth_parts;
    /// <summary>
    /// Overlay objects toggled by ChangeFace. This class only ever turns on index 1, so the array
    /// needs at least two entries for the faces that use it.
    /// </summary>
    public GameObject[] emo_parts;

    public void ChangeFace(string face)
    {
        // Clearing all overlays first stops one left over from the previous face showing under the
        // new one. This runs even when face is null or unrecognised, so such a call leaves eyes
        // and mouth as they were but removes every overlay.
        int i = 0;
        while (i < emo_parts.Length)
        {
            emo_parts[i].SetActive(false);
            i++;
        }
        if (face != null)
        {
            switch (face)
            {
                case "f_normal":
                {
                    eye_parts.Change("daniel_eye_odoroku");
                    mouth_parts.Change("daniel_mouth_nikkori");
                    break;
                }
                case "f_normal2":
                {
                    eye_parts.Change("daniel_eye_odoroku");
                    mouth_parts.Change("daniel_mouth_hanasu");
                    break;
                }
                case "f_warau":
                {
                    eye_parts.Change("daniel_eye_warau");
                    mouth_parts.Change("daniel_mouth_nikkori");
                    break;
                }
                case "f_warau2":
                {
                    eye_parts.Change("daniel_eye_warau");
                    mouth_parts.Change("daniel_mouth_hanasu");
                    break;
                }
                case "f_warau3":
                {
                    eye_parts.Change("daniel_eye_warau");
                    mouth_parts.Change("daniel_mouth_warau");
                    break;
                }
                case "f_aoru":
                {
                    eye_parts.Change("daniel_eye_aoru");
                    mouth_parts.Change("daniel_mouth_hanasu");
                    break;
                }
                case "f_sinken":
                {
                    eye_parts.Change("daniel_eye_sinken");
                    mouth_parts.Change("daniel_mouth_kyoton");
                    break;
                }
                case "f_ikari":
                {
                    eye_parts.Change("daniel_eye_keikai");
                    mouth_parts.Change("daniel_mouth_donaru");
                    // The three cases from here on are the only ones that show an overlay, and all
                    // of them use index 1.
                    emo_parts[1].SetActive(true);
                    break;
                }
                case "f_ikari2":
                {
                    eye_parts.Change("daniel_eye_keikai");
                    mouth_parts.Change("daniel_mouth_mu");
                    emo_parts[1].SetActive(true);
                    break;
                }
                case "f_odoroku":
                {
                    eye_parts.Change("daniel_eye_odoroku");
                    mouth_parts.Change("daniel_mouth_kyoton");
                    emo_parts[1].SetActive(true);
                    break;
                }
            }
        }
    }

    public void ChangeBody(string body)
    {
        if (body != null)
        {
            // Codes b_0 to b_3 become indices 0 to 3. Any other value, such as b_4, leaves the
            // body as it was.
            if (body == "b_0")
            {
                body_parts.ChangeNum(0);
            }
            else if (body == "b_1")
            {
                body_parts.ChangeNum(1);
            }
            else if (body == "b_2")
            {
                body_parts.ChangeNum(2);
            }
            else if (body == "b_3")
            {
                body_parts.ChangeNum(3);
            }
        }
    }
}
