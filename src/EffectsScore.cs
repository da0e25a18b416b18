/*
 * Plays a score effect each time the score changes, and plays a second, placed copy when the score
 * has reached the best score.
 */
using UnityEngine;

public class EffectsScore : MonoBehaviour
{
    public static EffectsScore instance;
    public GameObject Effects;
    public Animator animator;

    void Awake()
    {
        instance = this;
    }


    public void ScoreUpdate()
    {
        Instantiate(Effects);
        animator.SetTrigger("Update");
        if (Core.GetInstance().best_score <= Core.GetInstance().score)
        {
            Instantiate(Effects, new Vector3(0.56f, 3.7f, 0),Effects.transform.rotation);
        }
    }
}
