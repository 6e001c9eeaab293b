/*
 * Lets the player dig up one mineral by tapping. Pressing moves the named shovel to the pointer
 * and plays a click. Each release advances clickCount through crack sprites, reveals the lower
 * layer, and on the seventh release tells the KSGO child's SpaceMineralFoundAction whether this
 * was a true find.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SpaceMineralDigController : MonoBehaviour, IPointerUpHandler, IEventSystemHandler, IPointerDownHandler {

	string sourcePath = "outerspacescene/outerspacesource";
	GameObject toolGO;
	/// <summary>
	/// Only 1 (a true find) and 2 (a false one) respond to releases; any other value makes the tile
	/// inert.
	/// </summary>
	public int isKS;
	public int clickCount;

	void Start () {
		// Starts at 1 so the first release gives 2 and loads the second crack sprite.
		clickCount = 1;
	}

    public void OnPointerUp(PointerEventData data)
    {
		if (isKS == 1 || isKS == 2) {
			clickCount++;

			// Releases two to five load spacemineral_lw2 through _lw5. The KSGO child appears from
			// the third on, before UpGO is removed at six.
			if (clickCount < 6) {
				GameObject upGo = transform.Find("UpGO").gameObject;
				InitSprite(TownSceneNameManager.GetBundleName(), "spacemineral_lw"+ clickCount, upGo);
				if (clickCount > 2) {
					transform.Find("KSGO").gameObject.SetActive(true);
				}
			}
            else if (clickCount == 6) {
				Destroy(transform.Find("UpGO").gameObject);
				transform.Find("DownGO").gameObject.SetActive(true);
			} else if (clickCount == 7) {

				// Only a true find moves the shared star particles to this tile, at their own z,
				// and plays them.
				if (isKS == 1) {
					GameObject.Find("TrueGO").GetComponent<AudioSource>().Play();
					GameObject.Find("StarGO").transform.localScale=new Vector3(0.5f,0.5f,0.5f);
					GameObject.Find("StarGO").GetComponent<ParticleSystem>().Play();
					GameObject.Find("StarGO").transform.position = new Vector3(this.transform.position.x,this.transform.position.y,GameObject.Find("StarGO").transform.position.z);
					GameObject ksTempGO = transform.Find("KSGO").gameObject;
					ksTempGO.GetComponent<SpaceMineralFoundAction>().ksType = 1;
					// Setting step to 1 starts the wobble in SpaceMineralFoundAction; ksType
					// decides whether it then flies to the bag or just hides.
					ksTempGO.GetComponent<SpaceMineralFoundAction>().step = 1;
				} else {
					GameObject.Find("FalseGO").GetComponent<AudioSource>().Play();
					GameObject ksTempGO = transform.Find("KSGO").gameObject;
					ksTempGO.GetComponent<SpaceMineralFoundAction>().ksType = 2;
					ksTempGO.GetComponent<SpaceMineralFoundAction>().step = 1;
				}
				
			} 
		}
	}

    public void OnPointerDown(PointerEventData data){

		// Any "Circle" object is removed on the first press and skipped after that.
		if (GameObject.Find("Circle") != null) {
			Destroy(GameObject.Find("Circle"));
		}

		GameObject.Find("ClickGO").GetComponent<AudioSource>().Play();
        toolGO = GameObject.Find("ChanziGO");
		toolGO.GetComponent<SpaceToolController>().actFunc(2);

		Vector3 vSrceen = Camera.main.ScreenToWorldPoint(data.position);
		// The shovel sits up and to the right of the pointer at z 0.
		toolGO.transform.position = new Vector3(vSrceen.x + 1.5f, vSrceen.y + 1f, 0);
    }

	void InitSprite(string abName,string assetName,GameObject go){

		// The sprite arrives through a callback, so the tile or target may be gone by then; empty,
		// non-sprite or destroyed cases return without change.
		UnitySingleton<ResourceManager>.Instance.LoadSprite(abName, new string[] {assetName}, objs => {
			if (objs.Length == 0) {
				return;
			}

			Sprite s = objs[0] as Sprite;
			if (s == null) {
				return;
			}

			if (this == null || go == null) {
				return;
			}
			go.GetComponent<Image>().sprite = s;
			go.GetComponent<Image>().SetNativeSize();
		});
	}
}
