/*
 * Score panel hidden at start; ShowScore reveals it with the given number.
 */
using UnityEngine;

public class ScoreCount : MonoBehaviour
{
    public UILabel Number;

    void Start()
    {
        gameObject.SetActive(false);
    }

    public void ShowScore(int num)
    {
        gameObject.SetActive(true);
        Number.text = num.ToString();
    }
}
