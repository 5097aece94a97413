/*
 * Virtual pad driven by pointer down, drag and up events on this UI element. Down stores the start
 * point and moves the first circle there. Drag moves the last circle to the finger, spaces the
 * middle circles evenly between them and updates the current point. Up parks every circle
 * off-screen and clears the pressed flag.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// バーチャルパッド
/// </summary>
public class Punicon : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler {

    /// <summary>
    /// Needs at least five entries, because OnDrag addresses indices 0 to 4 directly.
    /// </summary>
    public List<RectTransform> circles;

    private Vector2 pointerDownPosition;

    private Vector2 currentPosition;

    private bool isPressed = false;

    public bool isLogVerbose = false;
	
	/// <summary>
	/// Difference of two normalized screen points with y growing downward, so a drag right and down
	/// gives positive x and y. The value is not cleared on release, so HasInput tells whether it is
	/// live.
	/// </summary>
	public Vector2 GetDirection()
    {
        return currentPosition - pointerDownPosition;
    }

    public bool HasInput()
    {
        return isPressed;
    }

    void Start()
    {
        // 一時非表示状態
        MoveToInvisible();
    }

    private void LocalLog(object message)
    {
        if (isLogVerbose)
            Debug.Log(message);
    }

    // 押したとき
    public void OnPointerDown(PointerEventData eventData)
    {
        LocalLog("down");

        // 第1移動
        circles.First().anchoredPosition = AnchoredPosition(eventData.position);

        // 派生ベクトルの基準点
        pointerDownPosition = NormalizePosition(eventData.position);

        // 現在位置を基準点にする
        currentPosition = pointerDownPosition;

        isPressed = true;
    }

    // 指を離したとき
    public void OnPointerUp(PointerEventData eventData)
    {
        LocalLog("up");

        MoveToInvisible();
        isPressed = false;
    }

    private void MoveToInvisible()
    {
        // 不可視位置
        Vector2 invisiblePosition = new Vector2(-100, 100);

        foreach (var rect in circles)
            rect.anchoredPosition = invisiblePosition;
    }

    // 指のドラッグ中
    public void OnDrag(PointerEventData eventData)
    {
        LocalLog("drag");
        LocalLog(eventData.position);

        // 末尾を移動
        circles.Last().anchoredPosition = AnchoredPosition(eventData.position);

        // 中央点と両端点
        circles[2].anchoredPosition = (circles.First().anchoredPosition + circles.Last().anchoredPosition) / 2;
        // Circle 2 was set just above, so circles 1 and 3 split each half again; e.g. first at
        // (0,0) and last at (400,-400) put circles 1, 2 and 3 at (100,-100), (200,-200) and
        // (300,-300).
        circles[1].anchoredPosition = (circles[0].anchoredPosition + circles[2].anchoredPosition) / 2;
        circles[3].anchoredPosition = (circles[2].anchoredPosition + circles[4].anchoredPosition) / 2;

        currentPosition = NormalizePosition(eventData.position);
    }

    // スクリーンの座標を [0,1] に変換する (左上原点)
    public Vector2 NormalizePosition(Vector2 eventPosition)
    {
        float xPosition = eventPosition.x / Screen.width;
        // Event y counts up from the bottom, so it is flipped; e.g. (540, 480) on a 1080x1920
        // screen gives (0.5, 0.75).
        float yPosition = 1 - eventPosition.y / Screen.height;

        return new Vector2(xPosition, yPosition);
    }

    // タッチ位置 Event -> Anchor変換
    public Vector2 AnchoredPosition(Vector2 eventPosition)
    {
        // 原点とyの方向を調整する
        Vector2 normalizedEventPositon = NormalizePosition(eventPosition);

        // UI座標内での通知先座標 <- event座標
        float xAnchoredPositon = normalizedEventPositon.x * 800;
        // Negative y places the point below a top anchor; e.g. (0.5, 0.75) maps to (400, -960).
        float yAnchoredPositon = normalizedEventPositon.y * -1280;

        return new Vector2(xAnchoredPositon, yAnchoredPositon);
    }
}
