// Stands in for the client's text box field: the object that carries the InputField and raises TextChanged when its text changes.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Client.Controls
{
    public sealed class DXTextBoxField : MonoBehaviour
    {
        public event EventHandler<EventArgs> TextChanged;

        public InputField InputField => GetComponent<InputField>();

        internal void OnTextChanged()
        {
            TextChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
