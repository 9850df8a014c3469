/*
 * Holds the optional display settings of a modal; each is nullable, so any setting not given stays
 * null.
 */
namespace velmeTia.Modal
{
    public class ModalOptions
    {
        public string? Position { get; set; }

        public string? Style { get; set; }

        public string? CustomStyle { get; set; }

        public string? Size { get; set; }

        public bool? DisableBackgroundCancel { get; set; }

        public bool? HideHeader { get; set; }

        public bool? HideCloseButton { get; set; }
    }
}
