/*
 * Gives static access to the scene's popup. Start records the instance, and ShowMenu activates the
 * popup and sends it OnActivate. ShowMenu therefore needs Start to have run.
 */
using UnityEngine;

public class ShowPopupOnDeath : MonoBehaviour {
	public GameObject _popup;
	public Animation _animation;
	public string _clip;
	
	private static ShowPopupOnDeath _instance;
	
	private void Start() {
		_instance = this;
	}
	
	public static void ShowMenu() {
		_instance._popup.SetActive(true);
		_instance._popup.SendMessage("OnActivate", true);
	}
}
