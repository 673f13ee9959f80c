using UnityEngine;
using UnityEngine.UI;

public class CapitalizeBonusCode : MonoBehaviour
{
    public InputField IFToCapitalize;

    // Start is called before the first frame update
    void Start()
    {
        // Overrides the Inspector value; this GameObject needs an InputField or the next line
        // throws.
        IFToCapitalize = gameObject.GetComponent<InputField>();

        IFToCapitalize.onValidateInput += delegate (string input, int charIndex, char addedChar)
        {
            return Capitalize(addedChar);
        };
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public char Capitalize(char charToValidate)
    {
        // Keeps only the first upper-cased character.
        return charToValidate.ToString().ToUpper().ToCharArray()[0];        
    }
}
