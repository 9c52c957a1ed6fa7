using System;
using CoreGraphics;
using UIKit;
using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;
using Renders;

[assembly: ExportRenderer(typeof(BrarevelPicker), typeof(VelreRex.iOS.BrarevelPickerRenderer))]

namespace VelreRex.iOS
{
    public class BrarevelPickerRenderer : PickerRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);

            // Casts to BrarevelPicker and throws if the element is any other picker type. A null
            // Element also throws here.
            var labelView = (BrarevelPicker)Element;

            if (Control != null)
            {
                // The bordered text-field look is removed so the picker can be styled by its
                // surroundings.
                Control.BorderStyle = UITextBorderStyle.None;
            }

            //remove cursor
            UITextField textField = Control;
            // Editing is blocked when the field shows the title placeholder. The call throws if
            // Control is null, since there is no null check here.
            textField.ShouldBeginEditing += (sender) =>
            {
                // A null Text gives false, so an empty field cannot start editing either.
                return !textField.Text?.Equals(Element.Title) ?? false;
            };
        }
    }
}
