/*
 * Sets the global Time.timeScale to timeScale while this element is pressed, and restores 1 on
 * release or when the pointer leaves.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class OnClickCanvasButton2 : MonoBehaviour, IPointerDownHandler, IPointerExitHandler,IPointerUpHandler {

	public float timeScale ;

	public void OnPointerDown(PointerEventData eventData)
	{
		Time.timeScale = timeScale;
	}
	
	public void OnPointerUp(PointerEventData eventData)
	{
		Time.timeScale = 1;
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		Time.timeScale = 1;
	}


}
