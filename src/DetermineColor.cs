/*
 * Colours a trail-rendering object for one of four players, either from a player object's tag or
 * from a colour string; the string path also moves the object onto that player's layer (red 10,
 * blue 11, green 12, orange 13).
 */
using UnityEngine;

public class DetermineColor : MonoBehaviour
{
    [Tooltip("The material for the red player")]
    public Material red_mat;
    [Tooltip("The material for the blue player")]
    public Material blue_mat;
    [Tooltip("The material for the green player")]
    public Material green_mat;
    [Tooltip("The material for the orange player")]
    public Material orange_mat;

    /// <summary>
    /// Tests run red, blue, green, orange and the first substring match wins; a tag matching none
    /// leaves the material unchanged.
    /// </summary>
    public void SetMaterial(GameObject player_in)
    {
        if (player_in.tag.Contains("red"))
        {
            GetComponent<TrailRenderer>().material = red_mat;
        }
        else if (player_in.tag.Contains("blue"))
        {
            GetComponent<TrailRenderer>().material = blue_mat;
        }
        else if (player_in.tag.Contains("green"))
        {
            GetComponent<TrailRenderer>().material = green_mat;
        }
        else if (player_in.tag.Contains("orange"))
        {
            GetComponent<TrailRenderer>().material = orange_mat;
        }
    }
    /// <summary>
    /// Damage.StealCoins maps the layers set here back to a thief. An unmatched string leaves both
    /// material and layer as they were.
    /// </summary>
    public void SetMaterialGivenColorString(string color)
    {
        if (color.Contains("red"))
        {
            GetComponent<TrailRenderer>().material = red_mat;
            gameObject.layer = 10;
        }
        else if (color.Contains("blue"))
        {
            GetComponent<TrailRenderer>().material = blue_mat;
            gameObject.layer = 11;
        }
        else if (color.Contains("green"))
        {
            GetComponent<TrailRenderer>().material = green_mat;
            gameObject.layer = 12;
        }
        else if (color.Contains("orange"))
        {
            GetComponent<TrailRenderer>().material = orange_mat;
            gameObject.layer = 13;
        }  
    }
}
