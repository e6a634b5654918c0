/*
 * Lets a person change simulation speed while running by polling the number-row keys each frame.
 * Keys 1 to 9 set Time.timeScale to that digit, and key 0 doubles the current scale.
 */
using UnityEngine;

namespace MLAgents
{
    public class AdjustTrainingTimescale : MonoBehaviour
    {
        void Update()
        {
            // Adjust time
            if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                Time.timeScale = 1f;
            }
            if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                Time.timeScale = 2f;
            }
            if (Input.GetKeyDown(KeyCode.Alpha3))
            {
                Time.timeScale = 3f;
            }
            if (Input.GetKeyDown(KeyCode.Alpha4))
            {
                Time.timeScale = 4f;
            }
            if (Input.GetKeyDown(KeyCode.Alpha5))
            {
                Time.timeScale = 5f;
            }
            if (Input.GetKeyDown(KeyCode.Alpha6))
            {
                Time.timeScale = 6f;
            }
            if (Input.GetKeyDown(KeyCode.Alpha7))
            {
                Time.timeScale = 7f;
            }
            if (Input.GetKeyDown(KeyCode.Alpha8))
            {
                Time.timeScale = 8f;
            }
            if (Input.GetKeyDown(KeyCode.Alpha9))
            {
                Time.timeScale = 9f;
            }
            if (Input.GetKeyDown(KeyCode.Alpha0))
            {
                // Doubling compounds on every press, so starting from 2, three presses of 0 give
                // 16. If a digit key and 0 go down in the same frame, the digit is applied first
                // and then doubled.
                Time.timeScale *= 2f;
            }
        }
    }
}
