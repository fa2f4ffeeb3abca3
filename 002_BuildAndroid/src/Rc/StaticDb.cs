/*
 * Builds the game's static tables from a text resource embedded in the assembly and shares them
 * through one lazily created instance. The first read of Instance constructs the object and feeds
 * the resource to Load. Load uses reflection to find each table field by its header name and fills
 * records cell by cell. The vehicle, weapon, bullet and interactor fields are the very
 * dictionaries of a ReplicateTables object, so they and GetReplicationTables show the same
 * records.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using StaticData;

// The static database of the client: the game's tables, read from the StaticDb.txt that ships with it.
// The tables the reception server replicates (Rc2Cl_UpdateStaticDb) are those of GetReplicationTables().
public class StaticDb
{
    private static StaticDb s_instance;

    public static StaticDb Instance
    {
        get
        {
            // Only the first access reads the resource; later reads return the same object.
            if (s_instance == null)
            {
                s_instance = new StaticDb();
                // GetManifestResourceStream returns null when no resource has that exact name, and
                // StreamReader's constructor then throws.
                using (Stream stream = typeof(StaticDb).Assembly.GetManifestResourceStream("StaticDb.txt"))
                    s_instance.Load(new StreamReader(stream));
            }
            return s_instance;
        }
    }

    private StaticData.Data.ReplicateTables m_replication = new StaticData.Data.ReplicateTables();

    public Dictionary<long, vehicle>        vehicle;
    public Dictionary<long, weapon>         weapon;
    public Dictionary<long, bullet>         bullet;
    public Dictionary<long, interactor>     interactor;
    public Dictionary<long, custom_item>    custom_item = new Dictionary<long, custom_item>();
    public Dictionary<long, box>            box = new Dictionary<long, box>();
    public Dictionary<long, levelup>        levelup = new Dictionary<long, levelup>();
    public Dictionary<long, bundles>        bundles = new Dictionary<long, bundles>();

    // A record of a vehicle's stats, to fill
    public static vehicle InstantiateVehicleRecord
    {
        get
        {
            vehicle record = new vehicle();
            // These four stats start at 0 and other fields keep their defaults. Each get returns a
            // fresh record.
            record.hardness = new Sql2Cs.Variant<int>(0);
            record.damage = new Sql2Cs.Variant<int>(0);
            record.speed = new Sql2Cs.Variant<int>(0);
            record.attackspeed = new Sql2Cs.Variant<int>(0);
            return record;
        }
    }

    public StaticDb()
    {
        // These four point at m_replication's dictionaries rather than copies, so rows Load adds
        // here land in the replicated tables.
        vehicle = m_replication.vehicle;
        weapon = m_replication.weapon;
        bullet = m_replication.bullet;
        interactor = m_replication.interactor;
    }

    public StaticData.Data.ReplicateTables GetReplicationTables()
    {
        return m_replication;
    }

    // "[table]" starts a table, its next line names the columns, each line after it is a record;
    // cells are separated by ';', an empty cell is NULL, '#' starts a comment line
    public void Load(TextReader reader)
    {
        IDictionary table = null;
        Type recordType = null;
        string[] columns = null;
        string line;
        while ((line = reader.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
                continue;

            if (line.StartsWith("["))
            {
                // "[weapon]" trims to "weapon" and selects the public field of that name. That
                // field must be a dictionary whose second type argument is the record type.
                FieldInfo tableField = GetType().GetField(line.Trim('[', ']'));
                table = (IDictionary)tableField.GetValue(this);
                recordType = tableField.FieldType.GetGenericArguments()[1];
                // Clearing columns makes the next line be read as the new table's column names.
                columns = null;
            }
            else if (columns == null)
            {
                columns = Array.ConvertAll(line.Split(';'), c => c.Trim());
            }
            else
            {
                string[] cells = line.Split(';');
                object record = Activator.CreateInstance(recordType);
                for (int i = 0; i < columns.Length; i++)
                {
                    FieldInfo field = recordType.GetField(columns[i].Trim());
                    // Each record field must be a generic type such as Sql2Cs.Variant<int>. It is
                    // built empty for a blank cell, or from its one converted value otherwise.
                    Type valueType = field.FieldType.GetGenericArguments()[0];
                    // Missing trailing cells count as empty. With columns "id;speed", the line "3"
                    // leaves speed empty and stores the record under id 3.
                    string cell = i < cells.Length ? cells[i].Trim() : "";
                    field.SetValue(record, cell.Length == 0
                        ? Activator.CreateInstance(field.FieldType)
                        : Activator.CreateInstance(field.FieldType, Convert.ChangeType(cell, valueType, CultureInfo.InvariantCulture)));
                }
                long id = Convert.ToInt64(cells[Array.IndexOf(columns, "id")], CultureInfo.InvariantCulture);
                // A repeated id overwrites the earlier record. Without an "id" column, IndexOf
                // gives -1 and the cell lookup throws.
                table[id] = record;
            }
        }
    }
}
