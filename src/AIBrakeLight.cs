/*
 * Shows the AI car's brake halo whenever CarAIControl.indexbreak exceeds 0.1, rechecked every
 * physics step.
 */
using UnityEngine;

public class AIBrakeLight : MonoBehaviour {

    public GameObject aihalobrake;
    public CarAIControl aibrake;

    private void FixedUpdate()
    {
        if (aibrake.indexbreak > 0.1)
        {
            aihalobrake.SetActive(true);
        }
        else
            aihalobrake.SetActive(false);
    }
}
