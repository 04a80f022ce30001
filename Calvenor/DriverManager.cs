/*
 * Keeps one shared instance that lazily builds a library driver manager and creates drivers by
 * display name. GetDriver calls Init, looks the name up among registered drivers, and only if it
 * is missing loads the assembly at driver_path, registers it and looks again, returning null when
 * it is still absent.
 */
using System.Linq;
using System.Reflection;
using System.ComponentModel;
using Brimeto.Brasatec;
using Brimeto.Brasatec.DriverManagement;

namespace Calvenor
{
    public class DriverManager
    {
        private static DriverManager _instance = new DriverManager();
        private Brimeto.Brasatec.DriverManagement.DriverManager _driver_manager = null;
        public static DriverManager Instance
        {
            get { return _instance; }
        }
        private DriverManager() { }
        private void Init()
        {
            // Init builds the manager once; later calls return here and reuse it.
            if (_driver_manager != null)
                return;
            IsvDetails isv_details = new Brimeto.Brasatec.DriverManagement.IsvDetails("TPSDK - Sample Surveying v1.0",
                "YOUR-ISV-APPLICATION-ID");
            _driver_manager = new Brimeto.Brasatec.DriverManagement.DriverManager(isv_details);
        }

        public IDriver GetDriver(string driver_path, string driver_name)
        {
            Init();
            var list = _driver_manager.ListAvailableDrivers();
            var driverInfo = list.FirstOrDefault(x => x.DisplayName == driver_name);
            if (driverInfo == null)
            {
                Assembly driverAssembly = Assembly.LoadFrom(driver_path);
                _driver_manager.RegisterDriverAssembly(driverAssembly);
                list = _driver_manager.ListAvailableDrivers();
                driverInfo = list.FirstOrDefault(x => x.DisplayName == driver_name);
                if (driverInfo == null)
                    return null;
            }
            // Creation uses the info found by either the first or the second lookup.
            return _driver_manager.CreateDriver(driverInfo);
        }

    }
}
