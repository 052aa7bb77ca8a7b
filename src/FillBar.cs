using UnityEngine;
using UnityEngine.UI;

public class FillBar : MonoBehaviour
{
    public float Amount;
    public float MaxAmount;
    public Color Color;

    [SerializeField]
    private Slider slider;

    private Image fill;

    [SerializeField]
    private Image selection;

    public bool isSelected;

    // Start is called before the first frame update
    void Start()
    {
        // Relies on the slider's child being named "Fill Area".
        fill = slider.transform.Find("Fill Area").GetComponentInChildren<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        // Shows the fraction, e.g. Amount 30 of MaxAmount 120 gives 0.25.
        slider.value = Amount / MaxAmount;
        fill.color = Color;

        // The selection marker is optional.
        if (selection != null)
        {
            selection.gameObject.SetActive(isSelected);
        }
    }
}
