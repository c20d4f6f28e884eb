using Prism.Mvvm;

namespace DORVOVIK.Mobile.Framework.Helpers
{
    /// <summary>
    /// What the prompt dialog shows: a title, the kind of field, and the text being edited.
    /// </summary>
    public class PromptDialogConfig : BindableBase
    {
        private string _text;
        public string Title { get; set; }
        public PromptType PromptType { get; set; }
        public string Text
        {
            get => _text;
            set => SetProperty(ref _text, value);
        }
    }

    public class PromptDialogResult
    {
        public bool OK { get; set; }
        public string Text { get; set; }
    }
}
