/*
 * Drives a second character's face and body from string codes in the same way as the other
 * CharaSet classes. ChangeFace first hides every overlay in emo_parts, then a matching face code
 * picks one eye key, one mouth key and any overlays to show. ChangeBody maps b_0 to b_4 onto
 * indices 0 to 4 of the body controller. Several codes share an eye or mouth key and differ only
 * in their overlays, so a face is the whole combination, not the key alone. Unmatched codes leave
 * eyes, mouth and body untouched.
 */
using UnityEngine;

public class CharaSet_Man_01 : MonoBehaviour
{
    public UI_SpriteController eye_parts;
    public UI_SpriteController mouth_parts;
    public UI_SpriteController body_parts;
    /// <summary>
    /// The faces below turn on overlay entries 0, 1, 3, 4 and 5, so the array must hold at least
    /// six objects or those faces throw IndexOutOfRangeException.
    /// </summary>
    public GameObject[] emo_parts;

    public void ChangeFace(string face)
    {
        // Resetting every overlay before the switch lets each case enable only what it needs. A
        // face with no overlay lines, such as f_normal, ends with all overlays hidden.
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
                    eye_parts.Change("steve_eye_normal");
                    mouth_parts.Change("steve_mouth_normal");
                    break;
                }
                case "f_aoru":
                {
                    eye_parts.Change("steve_eye_aoru");
                    mouth_parts.Change("steve_mouth_normal");
                    break;
                }
                // Same eyes and mouth as f_aoru; the only difference is that overlay 0 is shown.
                case "f_aoru2":
                {
                    emo_parts[0].SetActive(true);
                    eye_parts.Change("steve_eye_aoru");
                    mouth_parts.Change("steve_mouth_normal");
                    break;
                }
                case "f_odoroku":
                {
                    eye_parts.Change("steve_eye_hiku");
                    mouth_parts.Change("steve_mouth_donaru");
                    break;
                }
                case "f_odoroku2":
                {
                    eye_parts.Change("steve_eye_odoroku");
                    mouth_parts.Change("steve_mouth_mu");
                    emo_parts[4].SetActive(true);
                    break;
                }
                // Shares the eye key of f_odoroku2 but uses a different mouth, and shows overlay 0
                // as well as overlay 4.
                case "f_odoroku3":
                {
                    eye_parts.Change("steve_eye_odoroku");
                    mouth_parts.Change("steve_mouth_normal");
                    emo_parts[0].SetActive(true);
                    emo_parts[4].SetActive(true);
                    break;
                }
                // f_ikari, f_ikari2 and f_ikari3 all show overlays 1 and 4; they differ only in
                // the eye or mouth key.
                case "f_ikari":
                {
                    eye_parts.Change("steve_eye_hiku");
                    mouth_parts.Change("steve_mouth_donaru");
                    emo_parts[1].SetActive(true);
                    emo_parts[4].SetActive(true);
                    break;
                }
                case "f_ikari2":
                {
                    eye_parts.Change("steve_eye_hiku");
                    mouth_parts.Change("steve_mouth_normal");
                    emo_parts[1].SetActive(true);
                    emo_parts[4].SetActive(true);
                    break;
                }
                case "f_ikari3":
                {
                    eye_parts.Change("steve_eye_niramu");
                    mouth_parts.Change("steve_mouth_donaru");
                    emo_parts[1].SetActive(true);
                    emo_parts[4].SetActive(true);
                    break;
                }
                // The mouth key here is the literal anchor, passed as it stands; f_karai passes it
                // too.
                case "f_nayamu":
                {
                    eye_parts.Change("steve_eye_niramu");
                    mouth_parts.Change("anchor");
                    break;
                }
                // f_sinken and f_iraira2 pass identical keys and no overlays, so the two codes
                // produce the same face.
                case "f_sinken":
                {
                    eye_parts.Change("steve_eye_niramu");
                    mouth_parts.Change("steve_mouth_kyoton");
                    break;
                }
                case "f_iraira":
                {
                    eye_parts.Change("steve_eye_niramu");
                    mouth_parts.Change("steve_mouth_iraira");
                    break;
                }
                case "f_iraira2":
                {
                    eye_parts.Change("steve_eye_niramu");
                    mouth_parts.Change("steve_mouth_kyoton");
                    break;
                }
                case "f_doya":
                {
                    eye_parts.Change("steve_eye_doya");
                    mouth_parts.Change("steve_mouth_normal");
                    break;
                }
                // f_damaru and f_mugon are likewise identical in eyes, mouth and overlays.
                case "f_damaru":
                {
                    eye_parts.Change("steve_eye_sorasi");
                    mouth_parts.Change("steve_mouth_mumu");
                    break;
                }
                case "f_karai":
                {
                    eye_parts.Change("steve_eye_hiku");
                    mouth_parts.Change("anchor");
                    emo_parts[4].SetActive(true);
                    break;
                }
                // Adds overlay 5 on top of overlay 4. No other case turns overlay 5 on.
                case "f_karai2":
                {
                    eye_parts.Change("steve_eye_hiku");
                    mouth_parts.Change("steve_mouth_donaru");
                    emo_parts[4].SetActive(true);
                    emo_parts[5].SetActive(true);
                    break;
                }
                case "f_takuramu":
                {
                    eye_parts.Change("steve_eye_niramu");
                    mouth_parts.Change("steve_mouth_niyari");
                    break;
                }
                case "f_mugon":
                {
                    eye_parts.Change("steve_eye_sorasi");
                    mouth_parts.Change("steve_mouth_mumu");
                    break;
                }
                case "f_donaru":
                {
                    eye_parts.Change("steve_eye_niramu");
                    mouth_parts.Change("steve_mouth_donaru");
                    break;
                }
                case "f_tereru":
                {
                    eye_parts.Change("steve_eye_sorasi");
                    mouth_parts.Change("steve_mouth_kyoton");
                    emo_parts[0].SetActive(true);
                    emo_parts[4].SetActive(true);
                    break;
                }
                case "f_hohoemu":
                {
                    eye_parts.Change("steve_eye_sorasi");
                    mouth_parts.Change("steve_mouth_hohoemu");
                    break;
                }
                // This is the only case with three overlays (1, 3 and 4); f_bansoko2 keeps just
                // overlay 3.
                case "f_bansoko":
                {
                    eye_parts.Change("steve_eye_hiku");
                    mouth_parts.Change("steve_mouth_normal");
                    emo_parts[1].SetActive(true);
                    emo_parts[3].SetActive(true);
                    emo_parts[4].SetActive(true);
                    break;
                }
                case "f_bansoko2":
                {
                    eye_parts.Change("steve_eye_niramu");
                    mouth_parts.Change("steve_mouth_niyari");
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
            // b_0 through b_4 become ChangeNum(0) through ChangeNum(4), one more code than the boy
            // class accepts. A switch on a null string would match no case anyway, so the null
            // check only skips the switch.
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
                case "b_3":
                {
                    body_parts.ChangeNum(3);
                    break;
                }
                case "b_4":
                {
                    body_parts.ChangeNum(4);
                    break;
                }
            }
        }
    }
}
