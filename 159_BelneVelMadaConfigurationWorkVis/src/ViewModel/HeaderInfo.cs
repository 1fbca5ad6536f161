/*
 * Holds the four bindable display values of a header: title, two text rows and an image. Each
 * setter returns early when the new value equals the stored one. Otherwise it stores the value and
 * fires a change notification for that property, naming it through a lambda.
 */
using JetBrains.Annotations;
using BelneVel.CoreUtil.Windows;
using System.Windows.Media;

namespace BelneVel.MadaConfiguration.WorkVisual.ViewModel
{
    [UsedImplicitly]
    public class HeaderInfo : NotifyPropertyChanged
    {
        #region Properties

        public string FirstRow
        {
            get
            {
                return firstRow;
            }
            set
            {
                // Strings compare by value, so assigning an identical string raises no
                // notification.
                if (value == firstRow)
                    return;

                firstRow = value;
                FirePropertyChanged(() => FirstRow);
            }
        }

        public ImageSource Image
        {
            get
            {
                return image;
            }

            set
            {
                // ImageSource is a class compared with ==, so a distinct but identical image still
                // counts as a change and notifies.
                if (value == image)
                    return;
                image = value;
                FirePropertyChanged(() => Image);
            }
        }

        public string SecondRow
        {
            get
            {
                return secondRow;
            }
            set
            {
                if (value == secondRow)
                    return;
                secondRow = value;
                FirePropertyChanged(() => SecondRow);
            }
        }

        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                if (value == title)
                    return;

                title = value;
                FirePropertyChanged(() => Title);
            }
        }

        #endregion

        #region Private fields

        private string firstRow;

        private ImageSource image;

        private string secondRow;

        private string title;

        #endregion
    }
}
