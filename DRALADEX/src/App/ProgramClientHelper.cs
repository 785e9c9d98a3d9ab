/*
 * Keeps one SQLite row per program id the hearing aids have ever reported, and a list model for
 * each program they report now. The constructor loads every stored row and lists those marked
 * selectable, so a list can exist before any connection. SetPrograms then rebuilds the list when
 * the hearing aids report their programs. The dictionary and the list models hold the same row
 * objects, so changes to a listed Program can be saved through UpdatePrograms.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Component.Contracts;
using RENBEVIA.Foundation.Shared.Abstractions.Models;
using SELLATIX.Apps.Component.RemoteControl.Contracts;
using SELLATIX.Apps.Component.RemoteControl.Models;
using SQLite;
using Xamarin.Essentials.Interfaces;

namespace DRALADEX
{
    /// <summary>
    /// The remote control's program list: the programs the hearing aids offer, each with the row
    /// the remote control keeps its values in (table "Program" on the phone). A program the
    /// hearing aids no longer offer keeps its row but is not listed.
    /// </summary>
    public class ProgramClientHelper : IProgramClientHelper
    {
        private const string ActiveProgramImage = "program_active";
        private const string PassiveProgramImage = "program_passive";
        private readonly SQLiteConnection _database;
        private readonly ILocalizationService _localizationService;
        private readonly Dictionary<int, Program> _rows;
        private List<ProgramListModel> _programs;

        public ProgramClientHelper(IFileSystem fileSystem, ILocalizationService localizationService)
        {
            _localizationService = localizationService;
            _database = new SQLiteConnection(Path.Combine(fileSystem.AppDataDirectory, "programs.db3"));
            _database.CreateTable<Program>();
            // Every stored row, hidden ones included, keyed by program id; SetPrograms uses it to
            // find rows and to reset their flags.
            _rows = _database.Table<Program>().ToList().ToDictionary(row => row.ProgramID);
            _programs = _rows.Values.Where(row => row.IsSelectable).Select(ToListModel).ToList();
        }

        public IEnumerable<ProgramListModel> Programs => _programs;

        public int UpdatePrograms(params Program[] programs) => _database.UpdateAll(programs);

        /// <summary>
        /// Searches only the listed programs, so an id the hearing aids no longer report gives null
        /// even though its row exists.
        /// </summary>
        public Program GetProgram(int id) => _programs.FirstOrDefault(program => program.ProgramId == id)?.Program;

        /// <summary>
        /// Lists <paramref name="programIds"/>, the programs the hearing aids offer, in their order.
        /// </summary>
        public void SetPrograms(IEnumerable<ProgramId> programIds)
        {
            var ids = programIds.Select(id => (int)id).ToList();
            // The filter checks _rows lazily while rows are added, so an id repeated in the input
            // gets only one row.
            foreach (var id in ids.Where(id => !_rows.ContainsKey(id)))
            {
                var row = new Program { ProgramID = id };
                _database.Insert(row);
                _rows[id] = row;
            }

            // Resetting every flag hides programs dropped since the last call, while their stored
            // values remain.
            foreach (var row in _rows.Values)
            {
                row.IsSelectable = ids.Contains(row.ProgramID);
            }

            _database.UpdateAll(_rows.Values);
            _programs = ids.Select(id => ToListModel(_rows[id])).ToList();
        }

        private ProgramListModel ToListModel(Program row)
        {
            // The Universal program gets its own text; any other is numbered from one, so id 2 is
            // shown as program 3.
            return new ProgramListModel
            {
                ProgramId = row.ProgramID,
                ProgramName = row.ProgramID == (int)ProgramId.Universal
                    ? _localizationService.GetLocalizedString("Program_Universal")
                    : _localizationService.GetLocalizedString("Program_Name", (row.ProgramID + 1).ToString()),
                ActiveProgramImage = ActiveProgramImage,
                PassiveProgramImage = PassiveProgramImage,
                Program = row,
            };
        }
    }
}
