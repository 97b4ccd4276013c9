/*
 * Draws a needle texture in OnGUI, rotated by an angle derived each frame from
 * UIPlaying.showSpeedf. Start scales the draw position, pivot and size by
 * GlobalDefine.screenScale. Nothing is drawn while GameState is Pause or Over.
 */
using UnityEngine;

public class SpeedPointerRotate : MonoBehaviour {

    public Texture texture;
    public Vector2 drawPos=new Vector2(48,212);
    public Vector2 rotatePos=new Vector2(52.5f,240);
    public Vector2 fixedDrawPos;
    private Vector2 fixedRotatePos;
    private Vector2 fixedTextureSize;

    public float rotAngle = 0;
    const float maxSpeed = 300.0f;
    const float minAngle = -160.0f;
    const float maxAngle = 68.6f;
    // Use this for initialization
	void Start () {
        fixedDrawPos = new Vector2(drawPos.x * GlobalDefine.screenScale.x,
                                    drawPos.y * GlobalDefine.screenScale.y);
        fixedRotatePos = new Vector2(rotatePos.x * GlobalDefine.screenScale.x,
                                    rotatePos.y * GlobalDefine.screenScale.y);
        fixedTextureSize = new Vector2(texture.width * GlobalDefine.screenScale.x,
                                    texture.height * GlobalDefine.screenScale.y);
	}
	// Update is called once per frame
	void Update () {
	}
    void OnGUI() {
        if (GameState.state != GameState.State.Pause && GameState.state != GameState.State.Over)
        {
            // RotateAroundPivot changes GUI.matrix, so the DrawTexture below is rotated about
            // fixedRotatePos; rotAngle only records the last angle.
            GUIUtility.RotateAroundPivot(rotAngle =this.getAngle(),this.fixedRotatePos);
            GUI.DrawTexture(new Rect(fixedDrawPos.x, fixedDrawPos.y, 
                                fixedTextureSize.x,fixedTextureSize.y),texture);
        }
    }
    float getAngle() {
        // Maps speed 0 to 300 linearly onto -160 to 68.6 degrees, so speed 150 gives -160 + 0.5 ×
        // 228.6 = -45.7. Speeds outside that range are not clamped.
        return minAngle + (UIPlaying.showSpeedf / maxSpeed)*(maxAngle-minAngle);
    }
}
