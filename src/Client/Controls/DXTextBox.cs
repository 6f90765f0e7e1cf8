// Stands in for the client's text box: an InputField on its TextBox child object, where the host's typing arrives.
using UnityEngine;
using UnityEngine.UI;

namespace Client.Controls
{
    /// <summary>
    /// Typing arrives in the InputField on a child object named TextBox, and DXTextBoxField turns
    /// its changes into TextChanged.
    /// </summary>
    public class DXTextBox : DXControl
    {
        public DXTextBoxField TextBox;
        private Font font;

        public InputField InputField => TextBox.InputField;

        public int MaxLength
        {
            get => InputField.characterLimit;
            set => InputField.characterLimit = value;
        }

        public bool Password
        {
            get => InputField.contentType == InputField.ContentType.Password;
            // Turning Password off sets Standard, replacing any other content type such as
            // IntegerNumber.
            set => InputField.contentType = value ? InputField.ContentType.Password : InputField.ContentType.Standard;
        }

        public Font Font
        {
            get => font;
            // The font is only stored and is not applied to the InputField.
            set => font = value;
        }

        protected override void Awake()
        {
            base.Awake();
            GameObject go = new GameObject("TextBox");
            go.transform.SetParent(transform, false);
            InputField field = go.AddComponent<InputField>();
            TextBox = go.AddComponent<DXTextBoxField>();
            // Every change made through the InputField's text, by typing or by code, raises
            // TextChanged; SetTextWithoutNotify does not.
            field.onValueChanged.AddListener(s => TextBox.OnTextChanged());
        }

        public void SetFocus()
        {
            // Select and then ActivateInputField, so the field takes focus and starts editing.
            InputField.Select();
            InputField.ActivateInputField();
        }
    }
}
