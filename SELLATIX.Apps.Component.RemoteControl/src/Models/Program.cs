/*
 * A persisted hearing program row mapped to the SQLite table "Program". It holds per-side volume
 * and tinnitus values, availability flags and a user-defined name.
 */
using SELLATIX.Apps.Component.RemoteControl.Helpers;
using SQLite;

namespace SELLATIX.Apps.Component.RemoteControl.Models
{
    [Table("Program")]
    public class Program : BindableBase
    {
        /// <summary>
        /// Id is the database key assigned on insert. It is separate from ProgramID, which is an
        /// ordinary column.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public int ProgramID { get; set; }

        public bool IsSelectable { get; set; }

        public int ProgramNameLabel { get; set; }

        public int VcValueLeft { get; set; }

        public int VcValueRight { get; set; }

        public int TinnitusValueLeft { get; set; }

        public int TinnitusValueRight { get; set; }

        public int ScValue { get; set; }

        public int CrossVcValue { get; set; }

        public string UserDefinedName { get; set; }

        public bool CrosVcAvailableLeft { get; set; }
        public bool CrosVcAvailableRight { get; set; }

        public bool VcAvailable { get; set; }
        public bool ScAvailable { get; set; }

        public int SoundControlShape { get; set; }

        public bool TinitusMaskerVcAvailable { get; set; }

        /// <summary>
        /// sqlite-net needs a parameterless constructor to create instances when it reads rows.
        /// </summary>
        public Program()
        {
        }

        public Program(int leftVolume, int rightVolume)
        {
            VcValueLeft = leftVolume;
            VcValueRight = rightVolume;
        }
    }
}
