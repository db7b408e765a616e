namespace AnswerCloudLogicService
{
    partial class ProjectInstaller
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.ServiceProcess.ServiceProcessInstaller AnswerCloudLogicServiceProcessInstaller;
        private System.ServiceProcess.ServiceInstaller AnswerCloudLogicServiceInstaller;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.AnswerCloudLogicServiceProcessInstaller = new System.ServiceProcess.ServiceProcessInstaller();
            this.AnswerCloudLogicServiceInstaller = new System.ServiceProcess.ServiceInstaller();
            // 
            // AnswerCloudLogicServiceProcessInstaller
            // 
            this.AnswerCloudLogicServiceProcessInstaller.Account = System.ServiceProcess.ServiceAccount.NetworkService;
            this.AnswerCloudLogicServiceProcessInstaller.Password = null;
            this.AnswerCloudLogicServiceProcessInstaller.Username = null;
            // 
            // AnswerCloudLogicServiceInstaller
            // 
            this.AnswerCloudLogicServiceInstaller.DisplayName = "Answer Cloud Logic Service";
            this.AnswerCloudLogicServiceInstaller.ServiceName = "AnswerCloudWindowsServiceLogic";
            this.AnswerCloudLogicServiceInstaller.StartType = System.ServiceProcess.ServiceStartMode.Automatic;
            // 
            // ProjectInstaller
            // 
            this.Installers.AddRange(new System.Configuration.Install.Installer[] {
            this.AnswerCloudLogicServiceProcessInstaller,
            this.AnswerCloudLogicServiceInstaller});

        }

        #endregion
    }
}
