/*
 * Keeps the sky at the camera's x and leapfrogs two ground tiles so the ground keeps up with the
 * camera. cur_ground is the left tile and next_ground the right one. Update swaps them and shifts
 * one tile by two widths when the camera passes more than a width beyond either. ResetMap puts the
 * camera and tiles back to their starting layout.
 */
using UnityEngine;

public class MapManager : MonoBehaviour {

    public Transform sky;
    public Transform ground_1;
    public Transform ground_2;

    private Transform cur_ground;
    private Transform next_ground;
    public float ground_width = 8.0f;

    private Vector3 skyPos;

    private Transform t_cam;

    void Start () {
        t_cam = Camera.main.transform;
        cur_ground = ground_1;
        next_ground = ground_2;
    }
	
	void Update () {

        // sky
        if (sky != null) {
            skyPos = sky.position;
            skyPos.x = t_cam.position.x;
            sky.position = skyPos;
        }

        // ground
        float distCurTxBg = t_cam.position.x - cur_ground.position.x;
        float distNextTxBg = t_cam.position.x - next_ground.position.x;
        // With width 8, tiles at 0 and 8 and the camera at 8.5: 8.5 - 0 > 8, so the left tile
        // moves to 16 and the tiles become 8 and 16. Going more than a width left of the right
        // tile does the reverse.
        if (distCurTxBg > ground_width) {
            // 뒤로 움직일 때
            ResortMap(1);
        }else if(distNextTxBg < -ground_width) {
            // 앞으로 움직일 때
            ResortMap(-1);
        }
    }

    void ResortMap(int dir) {

        if (dir > 0) {
            Transform temp = cur_ground;
            cur_ground = next_ground;
            next_ground = temp;

            next_ground.Translate(ground_width * 2.0f, 0f, 0f);
        }
        else {
            Transform temp = cur_ground;
            cur_ground = next_ground;
            next_ground = temp;

            cur_ground.Translate(-(ground_width * 2.0f), 0f, 0f);
        }
    }

    public void ResetMap() {

        // 카메라 원점으로 초기화
        var pos_camera = Camera.main.transform.position;
        pos_camera.x = 0f;
        Camera.main.transform.position = pos_camera;
        ParallaxMap pm = GetComponent<ParallaxMap>();
        // Needs a ParallaxMap on the same object. ground_2 starts one width right of ground_1 so
        // the tiles touch.
        pm.ResetMap();

        Vector3 localPos;
        if (sky != null) {
            localPos = sky.transform.localPosition;
            localPos.x = 0f;
            localPos.y = 0f;
            sky.transform.localPosition = localPos;
        }
        if (ground_1 != null) {
            localPos = ground_1.transform.localPosition;
            localPos.x = 0f;
            localPos.y = 0f;
            ground_1.transform.localPosition = localPos;
        }
        if (ground_2 != null) {
            localPos = ground_2.transform.localPosition;
            localPos.x = ground_width;
            localPos.y = 0f;
            ground_2.transform.localPosition = localPos;
        }
        cur_ground = ground_1;
        next_ground = ground_2;
    }
}
