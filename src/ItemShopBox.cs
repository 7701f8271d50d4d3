/*
 * Sets the header, body, selection and description texts of a shop dialogue box. SelfDestruct
 * destroys the box's whole GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemShopBox : MonoBehaviour {
    public Text headerText;
    public Text bodyText;
    public Text selectText;
    public Text descriptionText;

    public void SetHeader(string s) {
        headerText.text = s;
    }

    public void SetBody(string s) {
        bodyText.text = s;
    }

    public void SetSelect(string s) {
        selectText.text = s;
    }

    public void SetDescription(string s) {
        descriptionText.text = s;
    }

    public void SelfDestruct() {
        Destroy(gameObject);
    }
}
