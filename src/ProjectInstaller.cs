/*
 * Registers the service under the name NeoPlanRequestProcessor to run as LocalSystem. On install
 * it first looks up any existing service of that name through WMI, stops it if possible and
 * deletes it. The base installer then registers the service again.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.Management;
using System.ServiceProcess;
using MideVio.Neo.PlanRequestProcessor;

namespace MideVio.Neo.PlanRequestProcessor
{
	/// <summary>
	/// RunInstaller(true) lets installutil and setup custom actions find this installer in the
	/// assembly.
	/// </summary>
	[RunInstaller(true)]
	public class ProjectInstaller : System.Configuration.Install.Installer
	{
        private System.ServiceProcess.ServiceProcessInstaller RequestProcessorProcessInstaller;
        private System.ServiceProcess.ServiceInstaller RequestProcessorInstaller;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ProjectInstaller()
		{
			// This call is required by the Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.RequestProcessorProcessInstaller = new System.ServiceProcess.ServiceProcessInstaller();
            this.RequestProcessorInstaller = new System.ServiceProcess.ServiceInstaller();
            // 
            // RequestProcessorProcessInstaller
            // 
            this.RequestProcessorProcessInstaller.Account = System.ServiceProcess.ServiceAccount.LocalSystem;
            this.RequestProcessorProcessInstaller.Password = null;
            this.RequestProcessorProcessInstaller.Username = null;
            // 
            // RequestProcessorInstaller
            // 
            this.RequestProcessorInstaller.ServiceName = "NeoPlanRequestProcessor";
            // 
            // ProjectInstaller
            // 
            this.Installers.AddRange(new System.Configuration.Install.Installer[] {
            this.RequestProcessorProcessInstaller,
            this.RequestProcessorInstaller});
		}
		#endregion
        
        /// <summary>
        /// Installs the service
        /// </summary>
        public override void Install( IDictionary stateSaver )
        {
            //delete existing service
            try
            {
                // Enumerates every Win32_Service instance and compares its Name with the
                // configured service name; the loop ends at the first match.
                ManagementClass classInstance = new ManagementClass(@"Win32_Service");
                ManagementObjectCollection objects = classInstance.GetInstances();
                foreach (ManagementObject service in objects)
                {
                    if (service["Name"].Equals(RequestProcessorInstaller.ServiceName))
                    {
                        Context.LogMessage(string.Format("Service {0} already exists. Service will be stopped and deleted for reinstallation...", RequestProcessorInstaller.ServiceName));

                        // try to stop the service
                        ServiceController ctl = new ServiceController(RequestProcessorInstaller.ServiceName);

                        // A service that cannot be stopped, such as one already stopped, goes
                        // straight to deletion.
                        if (ctl.CanStop)
                        {
                            ctl.Stop();

                            Context.LogMessage("Waiting for service to stop...");
                            // WaitForStatus throws if the service has not stopped within 30
                            // seconds, which skips the delete and goes to the catch below.
                            ctl.WaitForStatus(System.ServiceProcess.ServiceControllerStatus.Stopped,new TimeSpan(0,0,30));
                            Context.LogMessage("Service successfully stopped.");
                        }

                        service.InvokeMethod("InterrogateService", null);
                        // The Win32_Service Delete method returns a numeric result code, where 0
                        // means success; here the code is only logged.
                        object result = service.InvokeMethod("Delete", null);

                        Context.LogMessage(string.Format("Service deleted for reinstallation. Delete function result code is {0}.", result));

                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while removing the old service is logged, and installation
                // continues.
                Context.LogMessage(string.Format("Service {0} already exists. Error occurred trying to delete service for reinstallation. Error:{1}", RequestProcessorInstaller.ServiceName, ex.ToString()));
            }

            base.Install(stateSaver);
        }
    }
}
