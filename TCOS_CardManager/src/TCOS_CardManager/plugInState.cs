using App.Strings;

namespace TCOS_CardManager
{
    /// <summary>
    /// The saved settings of one plug-in, kept by value (see plugInStates). A new, empty state is
    /// named GetString29, the name ucPlugIn takes for "no plug-in selected".
    /// </summary>
    public struct plugInState
    {
        private string name;

        public string Name
        {
            get { return name ?? StringTable.GetString29(); }
            set { name = value; }
        }

        public string Version;
        public string Description;
        public string Documentation;
        public int Ranking;
        public bool Activated;
        public bool ProfessionalMode;
        public bool NeedsElevatedRights;
        public bool RunsElevated;
    }
}
