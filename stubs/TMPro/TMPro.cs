// Stand-in for TextMeshPro's text and input field components: they keep their text; the input field shows its text in its label.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TMP_InputField : Selectable
    {
        public enum ContentType
        {
            Standard,
            Password
        }

        private string _text = "";

        /// <summary>
        /// The label that shows the text, masked with '*' for a password.
        /// </summary>
        public TMP_Text textComponent { get; set; }

        /// <summary>
        /// Takes effect on the label with the next text change or ForceLabelUpdate.
        /// </summary>
        public ContentType contentType { get; set; }

        public string text
        {
            get => _text;
            set
            {
                _text = value ?? "";
                ForceLabelUpdate();
            }
        }

        public void ActivateInputField()
        {
        }

        public void DeactivateInputField()
        {
        }

        public void ForceLabelUpdate()
        {
            if (textComponent != null)
                textComponent.text = contentType == ContentType.Password ? new string('*', _text.Length) : _text;
        }
    }
}
