/*
 * Scrolls two tiles left at speed units per second. Once the leading tile is more than width from
 * the origin, it swaps them and places the old one width to the right of the other. With width 10,
 * a tile reaching -10.1 while the other sits at -0.1 moves to 9.9.
 */
using UnityEngine;

public class Parallax : MonoBehaviour {

    public Transform t_a;
    public Transform t_b;
    public float width;

    public float speed;

    private float ax;

    private Transform cur_t;
    private Transform next_t;

    void Start () {
        cur_t = t_a;
        next_t = t_b;
    }
	
	void Update () {
        Move();
    }

    void Move() {
        float dx = speed * Time.deltaTime;
        cur_t.Translate(-dx, 0f, 0f);
        next_t.Translate(-dx, 0f, 0f);
        
        if(Mathf.Abs(cur_t.localPosition.x) > width) {
            Resort();
        }
    }

    void Resort() {

        Transform temp = cur_t;
        cur_t = next_t;
        next_t = temp;

        Vector3 t_b_pos = next_t.localPosition;
        t_b_pos.x = cur_t.localPosition.x + width;
        next_t.localPosition = t_b_pos;
    }  
}
