/*
 * Poses a third character from string codes. ChangeFace hides every emo_parts overlay, then a
 * matching face code sends one eye key and one mouth key to their sprite controllers and turns on
 * zero, one or two overlays. ChangeBody turns b_0, b_1 or b_2 into body indices 0 to 2. Nothing is
 * stored between calls. Each ChangeFace call fully sets the overlays, while eyes and mouth stay as
 * they are until a matched code replaces them.
 */
using UnityEngine;

public class CharaSet_Man_02 : MonoBehaviour
{
    public UI_SpriteController body_parts;
    public UI_SpriteController eye_parts;
    public UI_SpriteController mouth_parts;
    /// <summary>
    /// Faces in this class turn on indices 0 to 3, so at least four overlay objects are needed.
    /// </summary>
    public GameObject[] emo_parts;

    public void ChangeFace(string face)
    {
        // A null face still runs this loop, so ChangeFace(null) removes all overlays without
        // touching eyes or mouth.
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
                    eye_parts.Change("tony_eye_normal");
                    mouth_parts.Change("tony_mouth_normal");
                    break;
                }
                case "f_shinpai":
                {
                    eye_parts.Change("tony_eye_komariwarai");
                    mouth_parts.Change("tony_mouth_uwa");
                    break;
                }
                // f_odoroku and f_odoroku2 both show overlays 0 and 3 with the same eyes; they
                // differ only in the mouth key.
                case "f_odoroku":
                {
                    eye_parts.Change("tony_eye_hiku");
                    mouth_parts.Change("tony_mouth_uwa");
                    emo_parts[0].SetActive(true);
                    emo_parts[3].SetActive(true);
                    break;
                }
                case "f_odoroku2":
                {
                    eye_parts.Change("tony_eye_hiku");
                    mouth_parts.Change("tony_mouth_normal");
                    emo_parts[0].SetActive(true);
                    emo_parts[3].SetActive(true);
                    break;
                }
                // f_komaru shows overlay 0 alone; f_shinpai uses the same eye and mouth keys with
                // no overlay.
                case "f_komaru":
                {
                    eye_parts.Change("tony_eye_komariwarai");
                    mouth_parts.Change("tony_mouth_uwa");
                    emo_parts[0].SetActive(true);
                    break;
                }
                case "f_kanashi":
                {
                    eye_parts.Change("tony_eye_komariwarai");
                    mouth_parts.Change("tony_mouth_normal");
                    break;
                }
                // f_warau and f_warau2 send identical keys, so they render the same face; f_warau3
                // changes only the mouth.
                case "f_warau":
                {
                    eye_parts.Change("tony_eye_warau");
                    mouth_parts.Change("tony_mouth_normal");
                    break;
                }
                case "f_warau2":
                {
                    eye_parts.Change("tony_eye_warau");
                    mouth_parts.Change("tony_mouth_normal");
                    break;
                }
                case "f_warau3":
                {
                    eye_parts.Change("tony_eye_warau");
                    mouth_parts.Change("tony_mouth_warau");
                    break;
                }
                case "f_aoru":
                {
                    eye_parts.Change("tony_eye_doya");
                    mouth_parts.Change("tony_mouth_normal");
                    break;
                }
                case "f_nayamu":
                {
                    eye_parts.Change("tony_eye_komariwarai");
                    mouth_parts.Change("tony_mouth_mu");
                    break;
                }
                // Overlay 2 appears only in the two f_naku cases.
                case "f_naku":
                {
                    eye_parts.Change("tony_eye_namida");
                    mouth_parts.Change("tony_mouth_mu");
                    emo_parts[2].SetActive(true);
                    break;
                }
                case "f_naku2":
                {
                    eye_parts.Change("tony_eye_namida");
                    mouth_parts.Change("tony_mouth_uwa");
                    emo_parts[2].SetActive(true);
                    break;
                }
                case "f_takuramu":
                {
                    eye_parts.Change("tony_eye_takurami");
                    mouth_parts.Change("tony_mouth_normal");
                    break;
                }
                // f_konwaku and f_tere share the eye key. f_tere swaps the mouth and adds overlay
                // 1 next to overlay 3.
                case "f_konwaku":
                {
                    eye_parts.Change("tony_eye_konwaku");
                    mouth_parts.Change("tony_mouth_mu");
                    emo_parts[3].SetActive(true);
                    break;
                }
                case "f_tere":
                {
                    eye_parts.Change("tony_eye_konwaku");
                    mouth_parts.Change("tony_mouth_uwa");
                    emo_parts[1].SetActive(true);
                    emo_parts[3].SetActive(true);
                    break;
                }
            }
        }
    }

    public void ChangeBody(string body)
    {
        if (body != null)
        {
            // Only three body codes exist here. b_3 or higher falls through the switch and leaves
            // the body unchanged.
            switch (body)
            {
                case "b_0":
                {
                    body_parts.ChangeNum(0);
                    break;
                }
                case "b_1":
                {
                    body_parts.ChangeNum(1);
                    break;
                }
                case "b_2":
                {
                    body_parts.ChangeNum(2);
                    break;
                }
            }
        }
    }
}
