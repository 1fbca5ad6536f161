using System;
using System.Windows.Media.Imaging;

namespace BelneVel.KrcOnline
{
    /// <summary>
    ///     This class provides access to the used gifs.
    /// </summary>
    public class Gifs
    {
        /// <summary>
        /// Each GIF is loaded on first access and then shared by all callers, in the same way as
        /// Icons.
        /// </summary>
        private static BitmapImage deploymentHadErrors;
        private static BitmapImage deploymentInProgress;
        private static BitmapImage deploymentWasSuccessfull;

        /// <summary>
        ///     Gets an error icon.
        /// </summary>
        public static BitmapImage DeploymentHadErrors => deploymentHadErrors ?? (deploymentHadErrors = new BitmapImage(new Uri("pack://application:,,,/BelneVel.KrcOnline;component/Resources/Deployment_Error_IR.gif")));
        /// <summary>
        ///     Gets the deployment in progress animation.
        /// </summary>
        public static BitmapImage DeploymentInProgress => deploymentInProgress ?? (deploymentInProgress = new BitmapImage(new Uri("pack://application:,,,/BelneVel.KrcOnline;component/Resources/Deployment_Anim_IR.gif")));
        /// <summary>
        ///     Gets the deployment ready icon.
        /// </summary>
        public static BitmapImage DeploymentWasSuccessfull => deploymentWasSuccessfull ?? (deploymentWasSuccessfull = new BitmapImage(new Uri("pack://application:,,,/BelneVel.KrcOnline;component/Resources/Deployment_Ready.gif")));
    }
}
