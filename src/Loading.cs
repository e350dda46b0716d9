/*
 * Loads SampleScene in the background while a slider eases toward the load progress, and activates
 * the scene once the slider reaches 100.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Loading : MonoBehaviour
{
    public Slider loadingSlider;
    private float targetValue;
    AsyncOperation operation;
    // Loading进度条加载速度
    private float loadingSpeed = 1;

    void Start()
    {
        StartCoroutine(AsyncLoading());
    }

    IEnumerator AsyncLoading()
    {
        operation = SceneManager.LoadSceneAsync("SampleScene");
        //禁止加载完成立即跳转
        operation.allowSceneActivation = false;
        yield return operation;
    }
    // Update is called once per frame
    void Update()
    {
        targetValue = operation.progress;

        // While activation is held back, progress stops at 0.9, so 0.9 counts as fully loaded.
        if (operation.progress >= 0.9f)
        {
            targetValue = 1.0f;
        }

        // Each frame closes a share of the gap; for example, 0.5 toward 1 with deltaTime 0.02
        // gives 0.51, and the value snaps to the target within 0.01.
        if (targetValue != loadingSlider.value)
        {
            // 插值运算
            loadingSlider.value = Mathf.Lerp(loadingSlider.value, targetValue, Time.deltaTime * loadingSpeed);
        if (Mathf.Abs(loadingSlider.value - targetValue) < 0.01f)
            {
                loadingSlider.value = targetValue;
            }
        }
        if ((int)(loadingSlider.value * 100) == 100)
        {
            operation.allowSceneActivation = true;
        }
    }
}
