/*
 * Follows the player vertically and moves background layers for parallax. Start collects the
 * layers; LateUpdate picks a target height from the player's distance to hookPosition, eases
 * toward it, and carries the layers and sky along. restartCam reuses the scene found in Start, so
 * it must run after it.
 */
using UnityEngine;
using System;

[Serializable]
public class Cam : MonoBehaviour
{
    Transform playerTransform;
    float smoothY = 0.8f;
    float targetY;
    float previousTargetY;
    float[] parallaxScales;
    Transform[] backgrounds;
    public Vector2 hookPosition = new Vector2(-2.49f, -1.95f);
    Transform grounds;
    public bool inTheAir;
    float minimalVectorY;
    float distancePlayerToCamera;
    float newCamPosition;
    public bool setDeactiveCam;
    Transform scene;
    Transform sky;

    public virtual void Start()
    {
        playerTransform = GameObject.Find("Player").transform;
        sky = GameObject.Find("Sky").transform;
        scene = GameObject.Find("Scene").transform;
        minimalVectorY = this.transform.position.y - 1.0f;
        // All but the last child of the scene's first child become layers, and each layer's z
        // position is kept as its parallax scale.
        backgrounds = new Transform[scene.GetChild(0)
            .transform.childCount - 1];
        parallaxScales = new float[backgrounds.Length];
        for (int x = 0; x < backgrounds.Length; x++)
        {
            backgrounds[x] = scene.GetChild(0).transform.GetChild(x).transform;
            parallaxScales[x] = scene.GetChild(0).transform.GetChild(x).transform.position.z;
        }
    }

    public virtual void LateUpdate()
    {
        if (this.setDeactiveCam) {
            return;
        }
        // This is a squared distance, so 3.2 means about 1.79 units: beyond that the camera tracks
        // the player's height, and otherwise it settles at hookPosition.y + 1.5.
        this.distancePlayerToCamera = (this.hookPosition - (Vector2)this.playerTransform.position).sqrMagnitude;
        if (this.distancePlayerToCamera >= 3.2f) {
            newCamPosition = this.playerTransform.position.y;
            smoothY = 1.2f;
            // When the previous target is above the player, so the camera is moving down, it eases
            // at 0.4 instead of 1.2.
            if (this.previousTargetY > this.newCamPosition) smoothY = 0.4f;
        }
        else {
            newCamPosition = this.hookPosition.y + 1.5f;
            smoothY = 0.5f;
        }
        // Example: camera at y 2, target 5, smoothY 1.2 and deltaTime 0.02 give t 0.024, so
        // targetY is 2 + 3 * 0.024 = 2.072.
        this.targetY = Mathf.Lerp(this.transform.position.y, this.newCamPosition, this.smoothY * Time.deltaTime);
        // Heights below zero are skipped, so the camera, sky and layers are never moved to a y
        // under 0.
        if (targetY >= 0) {
            if (targetY > 0) {
                float difference = this.targetY - this.previousTargetY;
                for (int y = 0; y < backgrounds.Length; y++)
                {
                    float newposition = difference + backgrounds[y].position.y;
                    // Each layer moves by the camera's step plus a small drift of deltaTime / z /
                    // 20, for example 0.02 / 10 / 20 = 0.0001.
                    float driftedY = newposition + Time.deltaTime / this.parallaxScales[y] / 20f;
                    Vector3 backgroundPosition = this.backgrounds[y].position;
                    backgroundPosition.y = driftedY;
                    this.backgrounds[y].position = backgroundPosition;
                }
            }
            this.previousTargetY = this.targetY;
            this.transform.position = new Vector3(0, this.targetY, -15f);
            this.sky.position = (new Vector3(sky.position.x, targetY, sky.position.z));
        }
    }

    public virtual void restartCam()
    {
        this.sky = GameObject.Find("Sky").transform;
        backgrounds = new Transform[scene.GetChild(0)
            .transform.childCount - 1];
        parallaxScales = new float[backgrounds.Length];
        for (int x = 0; x < backgrounds.Length; x++)
        {
            backgrounds[x] = scene.GetChild(0).transform.GetChild(x).transform;
            parallaxScales[x] = scene.GetChild(0).transform.GetChild(x).transform.position.z;
        }
        // With previousTargetY at 0, the next frame's layer shift is measured from height 0.
        this.previousTargetY = 0f;
        this.setDeactiveCam = false;
    }
}
