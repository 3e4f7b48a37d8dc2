/*
 * Keeps exactly one of the objects active and shows its name in the Text; NextCamera steps to the
 * next one.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraSwitch : MonoBehaviour
{
    public GameObject[] objects;
    public Text text;

    int m_CurrentActiveObject;

    void OnEnable()
    {
        text.text = objects[m_CurrentActiveObject].name;
    }

    public void NextCamera()
    {
        // Wraps around after the last object; with 3 objects, index 2 goes to 0.
        int nextActive = m_CurrentActiveObject + 1 >= objects.Length ? 0 : m_CurrentActiveObject + 1;

        for (int i = 0; i < objects.Length; i++)
        {
            objects[i].SetActive(i == nextActive);
        }

        m_CurrentActiveObject = nextActive;
        text.text = objects[m_CurrentActiveObject].name;
    }
}
