// Stand-in for the UniWebView asset (UniWebView, UniWebViewEdgeInsets): not UniWebView's code; types only (the game only declares fields of them).
using UnityEngine;

public class UniWebView : MonoBehaviour { }

public class UniWebViewEdgeInsets { }
