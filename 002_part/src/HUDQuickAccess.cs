using UnityEngine;
using Blocksters.Logger;

public class HUDQuickAccess : MonoBehaviour
{
    public GameObject imageA;
    public GameObject imageB;
    public GameObject imageX;
    public GameObject imageY;
    public GameObject imageSelect;

    // Метод OnEnable () вызывается Unity, когда компонент становится активным.
    void OnEnable()
    {
        // В условии проверяем, является ли imageA действительно на сцене и подключен к переменной.
	    if (imageA != null)
        {
            // Если да, то включаем его.
            imageA.SetActive(true);
        }
        if (imageB != null)
        {
            // Если да, то включаем его.
            imageB.SetActive(true);
        }
        if (imageX != null)
        {
            // Если да, то включаем его.
            imageX.SetActive(true);
        }
        if (imageY != null)
        {
            // Если да, то включаем его.
            imageY.SetActive(true);
        }
        if (imageSelect != null)
        {
            // Если да, то включаем его.
            imageSelect.SetActive(true);
        }
    }

    // Метод OnDisable () вызывается Unity, когда компонент становится неактивным.
    void OnDisable()
    {
        // В условии проверяем, является ли imageA действительно на сцене и подключен к переменной.
        if (imageA != null)
        {
            // Если да, то выключаем его.
            imageA.SetActive(false);
        }
        if(imageB != null)
        {
            // Если да, то выключаем его.
            imageB.SetActive(false);
        }
        if (imageX != null)
        {
            // Если да, то выключаем его.
            imageX.SetActive(false);
        }
        if (imageY != null)
        {
            // Если да, то выключаем его.
            imageY.SetActive(false);
        }
        if (imageSelect != null)
        {
            // Если да, то выключаем его.
            imageSelect.SetActive(false);
        }
    }
}
