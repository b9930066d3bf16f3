// Stand-in for NGUI (UILabel): not NGUI's code; keeps the label's state only (text, overflow method; colour from UIWidget).
/// <summary>A text widget. As in NGUI, a null text is kept as "".</summary>
public class UILabel : UIWidget
{
    public enum Overflow { ShrinkContent, ResizeHeight }

    private string mText = "";
    private Overflow mOverflow = Overflow.ShrinkContent;

    public string text { get { return mText; } set { mText = value ?? ""; } }

    public Overflow overflowMethod { get { return mOverflow; } set { mOverflow = value; } }
}
