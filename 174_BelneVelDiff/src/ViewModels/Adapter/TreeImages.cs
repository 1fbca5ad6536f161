/*
 * Holds eight shared bitmaps for the tree's group nodes. Each is loaded from a WPF pack URI the
 * first time its property is read and is cached in a static field, so later reads return the same
 * instance.
 */
namespace BelneVel.Diff.ViewModels.Adapter
{
    using System;
    using System.Windows.Media.Imaging;

    /// <summary>
    ///   Pre loaded images to improve performance.
    /// </summary>
    internal class TreeImages
    {
        #region Static Fields

        /// <summary>
        /// Each field stays null until its property is first read; once set, it is not reset by
        /// this class.
        /// </summary>
        private static BitmapImage flameImage;
        private static BitmapImage folderImage;
        private static BitmapImage softBoundImage;
        private static BitmapImage systemMadaImage;
        private static BitmapImage toolBaseImage;
        private static BitmapImage workspaceImage;
        private static BitmapImage homepositionImage;
        private static BitmapImage machineTransformationImage;

        #endregion

        #region Public Properties

        public static BitmapImage FlameImage
        {
            get
            {
                // The ?? operator builds the image only while the field is null and assigns it
                // inside the same expression, so the first call both stores and returns it. The
                // application pack URI with ;component addresses a resource compiled into the
                // assembly named in the URI, here a file in its Resources folder.
                return flameImage ?? (
                    flameImage =
                        new BitmapImage(new Uri("pack://application:,,,/BelneVel.Diff;component/Resources/Flame.png")));
            }
        }

        public static BitmapImage FolderImage
        {
            get
            {
                // Images are .png or .ico files; the same lazy pattern applies to each property
                // below.
                return folderImage
                       ?? (folderImage =
                           new BitmapImage(
                               new Uri("pack://application:,,,/BelneVel.Diff;component/Resources/TreeFolder.ico")));
            }
        }

        public static BitmapImage SoftBoundImage
        {
            get
            {
                return softBoundImage ?? (
                    softBoundImage =
                        new BitmapImage(new Uri("pack://application:,,,/BelneVel.Diff;component/Resources/SoftEnd.ico")));
            }
        }

        public static BitmapImage SystemMadaImage
        {
            get
            {
                return systemMadaImage ?? (
                    systemMadaImage =
                        new BitmapImage(
                            new Uri(
                                "pack://application:,,,/BelneVel.Diff;component/Resources/SystemMachineData.ico")));
            }
        }

        /// <summary>
        /// ToolBaseImage, WorkspaceImage and FlameImage are returned as ActualObject by the group
        /// view models, so for those nodes the image takes the place of a domain object.
        /// </summary>
        public static BitmapImage ToolBaseImage
        {
            get
            {
                return toolBaseImage ?? (
                    toolBaseImage =
                        new BitmapImage(
                            new Uri(
                                "pack://application:,,,/BelneVel.Diff;component/Resources/ToolsAndBases.ico")));
            }
        }

        public static BitmapImage WorkspaceImage
        {
            get
            {
                return workspaceImage ?? (
                    workspaceImage =
                        new BitmapImage(
                            new Uri("pack://application:,,,/BelneVel.Diff;component/Resources/Workspace.png")));
            }
        }

        public static BitmapImage HomepositionImage
        {
            get
            {
                return homepositionImage ?? (
                    homepositionImage =
                        new BitmapImage(
                            new Uri("pack://application:,,,/BelneVel.Diff;component/Resources/HomePosition.ico")));
            }
        }

        public static BitmapImage MachineTransformationImage 
        {
            get
            {
                return machineTransformationImage ?? (
                    machineTransformationImage =
                        new BitmapImage(
                            new Uri("pack://application:,,,/BelneVel.Diff;component/Resources/MachineTransformation.ico")));
            }
        }
        #endregion
    }
}
