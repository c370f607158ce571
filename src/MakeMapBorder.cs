/*
 * Frames the camera's view with four border objects. Awake measures the visible area and spawns
 * the edges, and FixedUpdate re-measures and moves them whenever the orthographic size or aspect
 * no longer matches the stored values. The static height, width and diagonal can be read by any
 * class. The edge methods rely on CalculateResolution having run first, because the scales come
 * from those fields.
 */
using UnityEngine;

public class MakeMapBorder : MonoBehaviour
{
    public GameObject border_prefab;
    GameObject particle_system;
    GameObject top_edge, bottom_edge, left_edge, right_edge;

    public static float height, width, diagonal;

    float percentage = 1;
    int camera_z_distance = 60;

    void Awake()
    {
        CalculateResolution();
        PositionEdges();
    }

    void FixedUpdate()
    {
       


        // The view size is recomputed from the camera and compared with the stored sizes within
        // 0.0001, to absorb float error.
        bool height_unchanged = Mathf.Abs(height - (2 * Camera.main.orthographicSize)) < .0001;
        bool width_unchanged = Mathf.Abs(width - (2 * Camera.main.orthographicSize * Camera.main.aspect)) < .0001;
       
        if (!height_unchanged || !width_unchanged)
        {
            CalculateResolution();
            RepositionEdges();
        }
    }

   
    void CalculateResolution()
    {

        // The view height in world units is twice the orthographic size; with size 5 and aspect
        // 16:9 this gives height 10, width about 17.78 and diagonal about 20.4.
        height = 2f * Camera.main.orthographicSize;
        width = height * Camera.main.aspect;
        diagonal = Mathf.Sqrt(Mathf.Pow(height, 2f) + Mathf.Pow(width, 2f));

    }


    /// <summary>
    /// Needs PositionEdges to have created the four edges; it moves and rescales them instead of
    /// spawning new ones.
    /// </summary>
    void RepositionEdges()
    {
        top_edge.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(.5f, 1f, camera_z_distance));
        Vector3 init_scale = top_edge.GetComponent<Transform>().localScale;
        init_scale.x = width;
        init_scale.y = 1f;
        top_edge.GetComponent<Transform>().localScale = init_scale*percentage;

        bottom_edge.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(.5f, 0f, camera_z_distance));
        bottom_edge.GetComponent<Transform>().localScale = init_scale * percentage;


        left_edge.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(0f, .5f, camera_z_distance));
        init_scale = left_edge.GetComponent<Transform>().localScale;
        init_scale.y = height;
        init_scale.x = 1f;
        left_edge.GetComponent<Transform>().localScale = init_scale*percentage;


        right_edge.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(1f, .5f, camera_z_distance));
        right_edge.GetComponent<Transform>().localScale = init_scale * percentage;
    }
    /// <summary>
    /// Top and bottom edges span the width with thickness 1, and left and right edges span the
    /// height with thickness 1. The z scale is kept from the prefab, and every axis is multiplied
    /// by percentage.
    /// </summary>
    void PositionEdges()
    {
        //TOP
        top_edge = Instantiate(border_prefab, Camera.main.ViewportToWorldPoint(new Vector3(.5f, 1f, camera_z_distance)), Quaternion.Euler(0, 0, 0));
        Vector3 init_scale = top_edge.GetComponent<Transform>().localScale;
        init_scale.x = width;
        init_scale.y = 1f;
        top_edge.GetComponent<Transform>().localScale = init_scale*percentage;

        bottom_edge = Instantiate(border_prefab, Camera.main.ViewportToWorldPoint(new Vector3(.5f, 0f, camera_z_distance)), Quaternion.Euler(0, 0, 0));
        bottom_edge.GetComponent<Transform>().localScale = init_scale * percentage;

        left_edge = Instantiate(border_prefab, Camera.main.ViewportToWorldPoint(new Vector3(0f, .5f, camera_z_distance)), Quaternion.Euler(0, 0, 0));
        init_scale = left_edge.GetComponent<Transform>().localScale;
        init_scale.y = height;
        init_scale.x = 1f;
        left_edge.GetComponent<Transform>().localScale= init_scale * percentage;

        right_edge = Instantiate(border_prefab, Camera.main.ViewportToWorldPoint(new Vector3(1f, .5f, camera_z_distance)), Quaternion.Euler(0, 0, 0));
        right_edge.GetComponent<Transform>().localScale = init_scale * percentage;
    }

}
