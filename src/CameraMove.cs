/*
 * Each frame, moves this object in its X and Y by the horizontal and vertical input axes, scaled
 * by speed and frame time.
 */
using UnityEngine;

    public class CameraMove : MonoBehaviour
    {
        private float speed;

        void Start()
        {
            speed = 1.0f;
        }

        void Update()
        {
            var moveBy = new Vector3(
                Input.GetAxis("Horizontal"),
                Input.GetAxis("Vertical"),
                0);
            transform.position += moveBy * speed * Time.deltaTime;
        }

    }
