/*
 * Spins this object about its local X axis at rotationSpeed degrees per second, scaled by frame
 * time.
 */
using UnityEngine;

public class Rotation : MonoBehaviour
{ 
    [Header("Настройки вращения")]
    [Tooltip("Скорость вращения в градусах в секунду")]
    public float rotationSpeed = 90f;

    void Update()
    {   
        transform.Rotate(rotationSpeed * Time.deltaTime, 0f, 0f);
    }
}
