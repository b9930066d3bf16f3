/*
 * Keeps a row of input elements, each cycling through integer values, and shows each value by
 * swapping a sprite, color, local position or rotation. ToggleInput is the single entry point: it
 * steps one element's value, refreshes that element through ToggleElement and, when autocheck is
 * set, runs ToggleCheck. The reserved arguments 100 and 101 go to ToggleCheck and TenkeyReset
 * instead. ToggleCheck fires the clear or failure events depending on whether the values spell
 * answer_text. All methods share input_num, which exists only after Start has run.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// ToggleInputの基底クラス
/// </summary>
public class ToggleInputBase : MonoBehaviour {
    /// <summary>
    /// 動作モード
    /// </summary>
    public enum Mode {
        /// <summary>
        /// スプライトを切り替える
        /// </summary>
        Sprite,
        /// <summary>
        /// 色を切り替える
        /// </summary>
        Color,
        /// <summary>
        /// 位置を切り替える
        /// </summary>
        Position,
        /// <summary>
        /// 回転を切り替える
        /// </summary>
        Rotation
    };
    [SerializeField]
    private Mode mode;             // 動作モード

    [SerializeField]
    private GameObject[] input_objs; // 文字要素
    [SerializeField]
    private SpriteController[] change_sprt; // モード0で切り替えるスプライト
    [SerializeField]
    private Vector3[] change_transform; // モード2,3で切り替えるTransform
    [SerializeField]
    private Color[] change_color; // モード1で切り替える色

    public string answer_text; // 解答

    /// <summary>
    /// Values cycle from 0 to input_max - 1, so in Color, Position or Rotation mode the matching
    /// table needs at least input_max entries.
    /// </summary>
    public int input_max; // 取りうる値の範囲

    public bool autocheck; // ToggleInput毎にToggleCheckを行うか

    /// <summary>
    /// Set after the first matching check and not reset by TenkeyReset, so every later check
    /// returns at once.
    /// </summary>
    private bool clear_flg;

    [SerializeField]
    private UnityEvent clear; // クリア時処理
    [SerializeField]
    private UnityEvent faild; // 失敗時処理

    /// <summary>
    /// 入力の値配列
    /// </summary>
    public int[] input_num { get; set; }

    /// <summary>
    /// 初期化処理
    /// </summary>
    private void Start() {
        input_num = new int[input_objs.Length];
    }

    /// <summary>
    /// 引数の文字要素を操作する
    /// </summary>
    /// <param name="num"></param>
    public void ToggleInput(int num) {
        // 引数が100 はクリア確認の呼び出し
        if (num == 100) {
            ToggleCheck();
        }
        // 引数が101 はリセットの呼び出し
        else if (num == 101) {
            TenkeyReset();
        }
        // 要素の値を変更
        else {
            // Wraps at the top: with input_max 3 the value goes 0, 1, 2, 0.
            if (input_num[num] == input_max - 1) {
                input_num[num] = 0;
            }
            else {
                input_num[num]++;
            }
            ToggleElement(num);
            if (autocheck) {
                ToggleCheck();
            }
        }
    }

    /// <summary>
    /// モードに応じて入力要素のグラフィックを変更する
    /// </summary>
    /// <param name="num"></param>
    private void ToggleElement(int num) {
        // モード0：スプライトを切り替える
        if (mode == Mode.Sprite) {
            SpriteController scp = input_objs[num].GetComponent<SpriteController>();
            scp.ChangeNum(input_num[num]);
        }
        // モード1：色を切り替える
        else if (mode == Mode.Color) {
            SpriteRenderer sr = input_objs[num].GetComponent<SpriteRenderer>();
            // The element's current value is used directly as an index into the table for this
            // mode.
            sr.color = change_color[input_num[num]];
        }
        // モード2：位置を切り替える
        else if (mode == Mode.Position) {
            Transform tf = input_objs[num].transform;
            tf.localPosition = change_transform[input_num[num]];
        }
        // モード3：回転を切り替える
        else if (mode == Mode.Rotation) {
            Transform tf = input_objs[num].transform;
            tf.localEulerAngles = change_transform[input_num[num]];
        }
    }

    /// <summary>
    /// リセット
    /// </summary>
    public void TenkeyReset() {
        // Every value, and every element's sprite, color, position or rotation, goes back to entry
        // 0.
        for (int i = 0; i < input_num.Length; i++) {
            input_num[i] = 0;
        }
        for (int i = 0; i < input_objs.Length; i++) {
            if (mode == Mode.Sprite) {
                input_objs[i].GetComponent<SpriteController>().ChangeNum(0);
            }
            else if (mode == Mode.Color) {
                input_objs[i].GetComponent<SpriteRenderer>().color = change_color[0];
            }
            else if (mode == Mode.Position) {
                input_objs[i].transform.localPosition = change_transform[0];
            }
            else if (mode == Mode.Rotation) {
                input_objs[i].transform.localEulerAngles = change_transform[0];
            }
        }
    }

    /// <summary>
    /// クリアしたか判定
    /// </summary>
    public void ToggleCheck() {
        string strnum = string.Empty;   // 文字列

        // チェック済みなら判定しない
        if (clear_flg) return;

        // 要素数まで数の確認
        for (int i = 0; i < input_num.Length; i++) {
            // Values are appended with no separator, so {1, 0, 2} gives "102", and a value of 10
            // or more adds two characters.
            strnum += input_num[i];
        }

        // 文字列 が answer_text と一致するなら
        if (strnum == answer_text) {
            // イベント処理
            for (int i = 0; i < input_objs.Length; i++) {
                // Elements without a Collider are skipped; the rest have theirs disabled.
                if (input_objs[i].GetComponent<Collider>() != null) {
                    input_objs[i].GetComponent<Collider>().enabled = false;
                }
            }
            clear.Invoke();
            clear_flg = true;
        }
        // 文字列が answer_text と完全に一致しない
        else {
            // Failure fires on every mismatched check, including each autocheck step before the
            // answer is reached.
            faild.Invoke();
        }
    }

}
