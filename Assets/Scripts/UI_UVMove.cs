/*
 * Scrolls the UITexture on the same object by moving its uvRect origin XSpeed and YSpeed units per
 * second, keeping Size as the rect size.
 */
using UnityEngine;

public class UI_UVMove : MonoBehaviour {
    public float X;
    public float Y;
    public Vector2 Pos = new Vector2();
    public Vector2 Size = new Vector2(1, 1);
    public float XSpeed;
    public float YSpeed;

    private UITexture ThisTexture;
    private float Num;

    // Use this for initialization
    void Start () {
        ThisTexture = this.gameObject.GetComponent<UITexture>();
	}
	
	// Update is called once per frame
	void Update () {
        if (ThisTexture != null)
        {
            X += XSpeed * Time.deltaTime;
            Y += YSpeed * Time.deltaTime;
            Pos = new Vector2(X, Y);
            ThisTexture.uvRect = new Rect(Pos, Size);

            // Wrapping happens after the rect is applied, so one frame may use X or Y of 1 or
            // more; negative speeds never wrap.
            if (X >= 1)
            {
                X = 0;
            }
            if (Y >= 1)
            {
                Y = 0;
            }
        }
	}
}
