/*
 * Holds one discharge row as an Entity Framework entity: a numeric key, required text and byte
 * codes, nullable short, byte and int codes, a nullable double and a long run of three-state bool?
 * flags, each kept in a private field behind a public property. Every setter sends the value
 * through the base class SetValidValue and wraps the store in ReportPropertyChanging and
 * ReportPropertyChanged, so an attached object context records the original value first and learns
 * of the change after. Three child collections are not held in fields but fetched from the base
 * RelationshipManager by relationship name. The static factory fills only the non-nullable
 * columns, leaving every nullable column and flag null.
 */
namespace QUALANIX
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    /// <summary>
    /// Maps this class to the discharge_main entity type of the conceptual model. IsReference=true
    /// makes the data contract serializer write each instance once and refer back to it by id
    /// afterwards, so a child row that points back to this record serializes without looping.
    /// Serializable allows binary serialization of the private fields.
    /// </summary>
    [Serializable, DataContract(IsReference=true), EdmEntityType(NamespaceName="MONAHRQv3Model", Name="discharge_main")]
    public class discharge_main : EntityObject
    {
        /// <summary>
        /// Backing store for the entity key; an int starts at 0, so a record built with new rather
        /// than the factory carries key 0 until assigned.
        /// </summary>
        private int _row_number;
        /// <summary>
        /// Text column kept beside the numeric key; the model allows null here, and nothing in this
        /// class ties its value to _row_number.
        /// </summary>
        private string _key_id;
        /// <summary>
        /// _pstco and _hospid are the only string columns the model marks as required, and their
        /// setters reject null.
        /// </summary>
        private string _pstco;
        private string _hospid;
        /// <summary>
        /// Required codes held as byte, so each is limited to 0 through 255 and reads 0 until a
        /// setter or the factory fills it.
        /// </summary>
        private byte _age;
        /// <summary>
        /// Nullable short: null means no value, and any stored number lies within -32768 to 32767.
        /// </summary>
        private short? _ageday;
        private byte _age_cat;
        private byte _sex;
        private byte _payer;
        private string _payer_text;
        private byte _race;
        private string _race_text;
        private byte _pagecat;
        private byte _agedaycat;
        private byte _bwhtcat;
        private byte _disp;
        private byte _atype;
        private byte _asource;
        private byte _point_of_origin;
        private short? _dmv;
        private short? _birthweight;
        /// <summary>
        /// Three free-text columns, all nullable, with no rule applied beyond the nullable-string
        /// path of SetValidValue.
        /// </summary>
        private string _custom1;
        private string _custom2;
        private string _custom3;
        /// <summary>
        /// Nullable int references to other rows by number only; no navigation property or
        /// constraint in this class uses them.
        /// </summary>
        private int? _area_key_id;
        private int? _provider_key_id;
        /// <summary>
        /// Nullable short codes; null and 0 are distinct states, so a missing value cannot be read
        /// as zero without an explicit choice.
        /// </summary>
        private short? _los;
        private short? _apr_drg;
        private byte? _severity;
        private byte? _riskmort;
        private byte? _xriskmort;
        private short? _drg_ver;
        private short? _drg;
        private short? _ms_drg;
        private short? _mdc;
        private short? _icd_ver;
        private short? _mdrg;
        private bool? _no_poa;
        /// <summary>
        /// _year and _dqtr are non-nullable, so both must be supplied to the factory and never read
        /// back as null.
        /// </summary>
        private short _year;
        private byte _dqtr;
        /// <summary>
        /// Markers stored as bool?, giving three states: true, false, and null for not set.
        /// </summary>
        private bool? _has_medical_drg;
        private bool? _has_surgical_drg;
        private bool? _has_adult_drg;
        private bool? _has_or_proc;
        private bool? _has_pediatric_or_proc;
        private bool? _has_pediatric_medical_drg;
        private bool? _is_neonate;
        private bool? _is_newborn;
        private bool? _is_outborn;
        /// <summary>
        /// Nullable byte values capped at 255; a value of 256 cannot be held, and an unchecked cast
        /// from int turns it into 0.
        /// </summary>
        private byte? _OR_Procedure_Count;
        private byte? _Cardiac_Count;
        private byte? _Cardiac_PDA;
        private byte? _hpd1;
        private byte? _hpd6;
        private byte? _hpd10;
        private byte? _rachs_multiple;
        private byte? _premature_mdx4d;
        private byte? _strcabn;
        private byte? _pdi1_risk_cat;
        private byte? _pdi2_risk_cat;
        private byte? _pdi8_risk_cat;
        private byte? _pdi10_risk_cat;
        private byte? _pdi11_risk_cat;
        private byte? _pdi12_risk_cat;
        /// <summary>
        /// Three int? columns with the full signed 32-bit range; the class reads and writes them
        /// without interpreting their value.
        /// </summary>
        private int? _comorb_flag1;
        private int? _comorb_flag2;
        private int? _comorb_flag3;
        /// <summary>
        /// Nullable double, so it carries binary floating-point rounding: 0.1 plus 0.2 sums to
        /// 0.30000000000000004, not 0.3.
        /// </summary>
        private double? _totchg;
        /// <summary>
        /// Start of the indicator flags; most names appear once here and again with a _noex suffix
        /// from _EXP1_noex on, and some with a _pal suffix, always as separate fields.
        /// </summary>
        private bool? _EXP1;
        private bool? _EXP2;
        private bool? _PSI2;
        private bool? _PSI3;
        private bool? _PSI4;
        private bool? _PSI5;
        private bool? _PSI6;
        private bool? _PSI7;
        private bool? _PSI8;
        private bool? _PSI9;
        private bool? _PSI10;
        private bool? _PSI11;
        private bool? _PSI12;
        private bool? _PSI13;
        private bool? _PSI14;
        private bool? _PSI15;
        private bool? _PSI16;
        private bool? _PSI17;
        private bool? _PSI18;
        private bool? _PSI19;
        private bool? _PSI21;
        private bool? _PSI22;
        private bool? _PSI23;
        private bool? _PSI24;
        private bool? _PSI25;
        private bool? _PSI26;
        private bool? _PSI27;
        private bool? _PSI41;
        private bool? _PSI42;
        private bool? _PSI43;
        private bool? _PSI44;
        private bool? _PSI45;
        private bool? _PSI46;
        private bool? _IQI1;
        private bool? _IQI2;
        private bool? _IQI4;
        private bool? _IQI5;
        private bool? _IQI6;
        private bool? _IQI7;
        private bool? _IQI8;
        private bool? _IQI9;
        private bool? _IQI11;
        private bool? _IQI12;
        private bool? _IQI13;
        private bool? _IQI14;
        private bool? _IQI15;
        private bool? _IQI16;
        private bool? _IQI17;
        private bool? _IQI18;
        private bool? _IQI19;
        private bool? _IQI20;
        private bool? _IQI21;
        private bool? _IQI22;
        private bool? _IQI23;
        private bool? _IQI24;
        private bool? _IQI25;
        private bool? _IQI26;
        private bool? _IQI27;
        private bool? _IQI28;
        private bool? _IQI29;
        private bool? _IQI30;
        private bool? _IQI31;
        private bool? _IQI32;
        private bool? _IQI33;
        private bool? _IQI34;
        private bool? _PQI1;
        private bool? _PQI2;
        private bool? _PQI3;
        private bool? _PQI5;
        private bool? _PQI7;
        private bool? _PQI8;
        private bool? _PQI9;
        private bool? _PQI10;
        private bool? _PQI11;
        private bool? _PQI12;
        private bool? _PQI13;
        private bool? _PQI14;
        private bool? _PQI15;
        private bool? _PQI16;
        private bool? _PDI1;
        private bool? _PDI2;
        private bool? _PDI3;
        private bool? _PDI5;
        private bool? _PDI6;
        private bool? _PDI7;
        private bool? _PDI8;
        private bool? _PDI9;
        private bool? _PDI10;
        private bool? _PDI11;
        private bool? _PDI12;
        private bool? _PDI13;
        private bool? _PDI14;
        private bool? _PDI15;
        private bool? _PDI16;
        private bool? _PDI17;
        private bool? _PDI18;
        private bool? _NQI1;
        private bool? _NQI2;
        private bool? _NQI3;
        /// <summary>
        /// Suffixed counterparts of the flags above; each is its own column, and no code in this
        /// class copies it from or compares it with the unsuffixed field.
        /// </summary>
        private bool? _EXP1_noex;
        private bool? _EXP2_noex;
        private bool? _PSI2_noex;
        private bool? _PSI3_noex;
        private bool? _PSI4_noex;
        private bool? _PSI5_noex;
        private bool? _PSI6_noex;
        private bool? _PSI7_noex;
        private bool? _PSI8_noex;
        private bool? _PSI9_noex;
        private bool? _PSI10_noex;
        private bool? _PSI11_noex;
        private bool? _PSI12_noex;
        private bool? _PSI13_noex;
        private bool? _PSI14_noex;
        private bool? _PSI15_noex;
        private bool? _PSI16_noex;
        private bool? _PSI17_noex;
        private bool? _PSI18_noex;
        private bool? _PSI19_noex;
        private bool? _PSI21_noex;
        private bool? _PSI22_noex;
        private bool? _PSI23_noex;
        private bool? _PSI24_noex;
        private bool? _PSI25_noex;
        private bool? _PSI26_noex;
        private bool? _PSI27_noex;
        private bool? _PSI41_noex;
        private bool? _PSI42_noex;
        private bool? _PSI43_noex;
        private bool? _PSI44_noex;
        private bool? _PSI45_noex;
        private bool? _PSI46_noex;
        private bool? _IQI1_noex;
        private bool? _IQI2_noex;
        private bool? _IQI4_noex;
        private bool? _IQI5_noex;
        private bool? _IQI6_noex;
        private bool? _IQI7_noex;
        private bool? _IQI8_noex;
        private bool? _IQI9_noex;
        private bool? _IQI11_noex;
        private bool? _IQI12_noex;
        private bool? _IQI13_noex;
        private bool? _IQI14_noex;
        private bool? _IQI15_noex;
        private bool? _IQI16_noex;
        private bool? _IQI17_noex;
        private bool? _IQI18_noex;
        private bool? _IQI19_noex;
        private bool? _IQI20_noex;
        private bool? _IQI21_noex;
        private bool? _IQI22_noex;
        private bool? _IQI23_noex;
        private bool? _IQI24_noex;
        private bool? _IQI25_noex;
        private bool? _IQI26_noex;
        private bool? _IQI27_noex;
        private bool? _IQI28_noex;
        private bool? _IQI29_noex;
        private bool? _IQI30_noex;
        private bool? _IQI31_noex;
        private bool? _IQI32_noex;
        private bool? _IQI33_noex;
        private bool? _IQI34_noex;
        private bool? _PQI1_noex;
        private bool? _PQI2_noex;
        private bool? _PQI3_noex;
        private bool? _PQI5_noex;
        private bool? _PQI7_noex;
        private bool? _PQI8_noex;
        private bool? _PQI9_noex;
        private bool? _PQI10_noex;
        private bool? _PQI11_noex;
        private bool? _PQI12_noex;
        private bool? _PQI13_noex;
        private bool? _PQI14_noex;
        private bool? _PQI15_noex;
        private bool? _PQI16_noex;
        private bool? _PDI1_noex;
        private bool? _PDI2_noex;
        private bool? _PDI3_noex;
        private bool? _PDI5_noex;
        private bool? _PDI6_noex;
        private bool? _PDI7_noex;
        private bool? _PDI8_noex;
        private bool? _PDI9_noex;
        private bool? _PDI10_noex;
        private bool? _PDI11_noex;
        private bool? _PDI12_noex;
        private bool? _PDI13_noex;
        private bool? _PDI14_noex;
        private bool? _PDI15_noex;
        private bool? _PDI16_noex;
        private bool? _PDI17_noex;
        private bool? _PDI18_noex;
        private bool? _NQI1_noex;
        private bool? _NQI2_noex;
        private bool? _NQI3_noex;
        /// <summary>
        /// Declared after the _noex run rather than beside the other PQI and PDI flags, but they
        /// follow the same three-state bool? pattern.
        /// </summary>
        private bool? _PQI90;
        private bool? _PQI91;
        private bool? _PQI92;
        private bool? _PQI90_noex;
        private bool? _PQI91_noex;
        private bool? _PQI92_noex;
        private bool? _PDI90;
        private bool? _PDI91;
        private bool? _PDI92;
        private bool? _PDI90_noex;
        private bool? _PDI91_noex;
        private bool? _PDI92_noex;
        /// <summary>
        /// A shorter _pal set covering only some names, for example PSI2 to PSI16 but nothing from
        /// PSI17 on, so not every flag has a _pal partner.
        /// </summary>
        private bool? _PSI2_pal;
        private bool? _PSI3_pal;
        private bool? _PSI4_pal;
        private bool? _PSI5_pal;
        private bool? _PSI6_pal;
        private bool? _PSI7_pal;
        private bool? _PSI8_pal;
        private bool? _PSI9_pal;
        private bool? _PSI10_pal;
        private bool? _PSI11_pal;
        private bool? _PSI12_pal;
        private bool? _PSI13_pal;
        private bool? _PSI14_pal;
        private bool? _PSI15_pal;
        private bool? _PSI16_pal;
        private bool? _IQI8_pal;
        private bool? _IQI9_pal;
        private bool? _IQI11_pal;
        private bool? _IQI12_pal;
        private bool? _IQI13_pal;
        private bool? _IQI14_pal;
        private bool? _PDI1_pal;
        private bool? _PDI2_pal;
        private bool? _PDI3_pal;
        private bool? _PDI5_pal;
        private bool? _PDI6_pal;
        private bool? _PDI8_pal;
        private bool? _PDI9_pal;
        private bool? _PDI10_pal;
        private bool? _PDI11_pal;
        private bool? _PDI12_pal;
        private bool? _PDI13_pal;
        private bool? _NQI1_pal;
        private bool? _NQI2_pal;
        private bool? _NQI3_pal;
        /// <summary>
        /// Two more nullable short codes kept apart from _drg and _mdc; setting one pair never
        /// updates the other.
        /// </summary>
        private short? _import_cms_drg;
        private short? _import_cms_mdc;
        /// <summary>
        /// IQI90, IQI91 and their _noex forms sit here, away from the other IQI fields, but behave
        /// the same.
        /// </summary>
        private bool? _IQI90;
        private bool? _IQI91;
        private bool? _IQI90_noex;
        private bool? _IQI91_noex;
        /// <summary>
        /// Last scalar column, another nullable short independent of _drg, _ms_drg and _apr_drg.
        /// </summary>
        private short? _rates_drg;

        /// <summary>
        /// Entity key property: EntityKeyProperty=true makes this value the identity the object
        /// context uses to find and match the row, and IsNullable=false means the model requires
        /// it.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=true, IsNullable=false)]
        public int row_number
        {
            get
            {
                return this._row_number;
            }
            // Setter sequence is changing notice, SetValidValue, store, changed notice; every
            // later property repeats it, but only this one guards it with an equality test.
            set
            {
                // An equal value skips both notifications, so assigning 0 to a fresh object, where
                // the field already holds 0, does nothing. A different value on an entity already
                // tracked by a context is refused, since Entity Framework does not allow key edits
                // on tracked objects.
                if (this._row_number != value)
                {
                    // Raised before the write so the tracker can record the original value; moving
                    // it after the assignment would record the new value as the original.
                    this.ReportPropertyChanging("row_number");
                    // For an int, SetValidValue returns the value it is given; only the string
                    // overload used further down performs a check.
                    this._row_number = StructuralObject.SetValidValue(value);
                    // Raised after the write so listeners and the tracker see the new value; the
                    // string must equal the property name exactly, because the tracker looks the
                    // member up by it.
                    this.ReportPropertyChanged("row_number");
                }
            }
        }

        /// <summary>
        /// Optional text: the getter returns null when nothing has been stored, and unlike
        /// row_number there is no equality guard, so every assignment notifies the tracker.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public string key_id
        {
            get
            {
                return this._key_id;
            }
            set
            {
                this.ReportPropertyChanging("key_id");
                // Passing true lets SetValidValue accept null, in line with IsNullable=true in the
                // attribute.
                this._key_id = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("key_id");
            }
        }

        /// <summary>
        /// Required string: IsNullable=false in the mapping and false in the setter agree, so null
        /// is refused at assignment rather than at save time.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        public string pstco
        {
            get
            {
                return this._pstco;
            }
            set
            {
                this.ReportPropertyChanging("pstco");
                // With false, SetValidValue throws a ConstraintException on null; the throw comes
                // before the field is written, so _pstco keeps its previous value.
                this._pstco = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("pstco");
            }
        }

        /// <summary>
        /// Same required-string rule as pstco: assigning null throws a ConstraintException and
        /// leaves _hospid as it was.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false), DataMember]
        public string hospid
        {
            get
            {
                return this._hospid;
            }
            set
            {
                this.ReportPropertyChanging("hospid");
                this._hospid = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("hospid");
            }
        }

        /// <summary>
        /// Non-nullable byte: the model cannot hold null here, and a caller with an int must cast,
        /// where in an unchecked context 300 becomes 44 without error.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false), DataMember]
        public byte age
        {
            get
            {
                return this._age;
            }
            set
            {
                this.ReportPropertyChanging("age");
                this._age = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("age");
            }
        }

        /// <summary>
        /// Nullable short, so a value can be absent while age, a non-nullable byte, always holds a
        /// number; the two are stored independently and nothing here keeps them consistent.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public short? ageday
        {
            get
            {
                return this._ageday;
            }
            set
            {
                this.ReportPropertyChanging("ageday");
                this._ageday = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("ageday");
            }
        }

        /// <summary>
        /// Required byte with no range check in the setter, so any value from 0 through 255 is
        /// stored as given.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false), DataMember]
        public byte age_cat
        {
            get
            {
                return this._age_cat;
            }
            set
            {
                this.ReportPropertyChanging("age_cat");
                this._age_cat = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("age_cat");
            }
        }

        /// <summary>
        /// Required byte taken by the factory; a record built with new instead reads 0 until set,
        /// and that 0 is saved as a real value since the column is not nullable.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false), DataMember]
        public byte sex
        {
            get
            {
                return this._sex;
            }
            set
            {
                this.ReportPropertyChanging("sex");
                this._sex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("sex");
            }
        }

        /// <summary>
        /// Required byte code stored beside the nullable payer_text; the class never checks that
        /// one matches the other.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        public byte payer
        {
            get
            {
                return this._payer;
            }
            set
            {
                this.ReportPropertyChanging("payer");
                this._payer = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("payer");
            }
        }

        /// <summary>
        /// Optional text beside payer; SetValidValue is called with true, so null is stored as is.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public string payer_text
        {
            get
            {
                return this._payer_text;
            }
            set
            {
                this.ReportPropertyChanging("payer_text");
                this._payer_text = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("payer_text");
            }
        }

        /// <summary>
        /// Required byte code; like payer it has a free-text partner, race_text, that may be null
        /// while this one may not.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        public byte race
        {
            get
            {
                return this._race;
            }
            set
            {
                this.ReportPropertyChanging("race");
                this._race = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("race");
            }
        }

        /// <summary>
        /// Nullable text beside race; assigning null clears it and still raises both change
        /// notifications.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public string race_text
        {
            get
            {
                return this._race_text;
            }
            set
            {
                this.ReportPropertyChanging("race_text");
                this._race_text = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("race_text");
            }
        }

        /// <summary>
        /// Required byte; read before any assignment it returns 0, the default of the backing
        /// field.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false), DataMember]
        public byte pagecat
        {
            get
            {
                return this._pagecat;
            }
            set
            {
                this.ReportPropertyChanging("pagecat");
                this._pagecat = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("pagecat");
            }
        }

        /// <summary>
        /// Required byte even though ageday is nullable; nothing in the class derives one from the
        /// other, so this can be set while ageday is null.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        public byte agedaycat
        {
            get
            {
                return this._agedaycat;
            }
            set
            {
                this.ReportPropertyChanging("agedaycat");
                this._agedaycat = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("agedaycat");
            }
        }

        /// <summary>
        /// Required byte while birthweight is a nullable short; the setter stores whatever it
        /// receives without reading birthweight.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        public byte bwhtcat
        {
            get
            {
                return this._bwhtcat;
            }
            set
            {
                this.ReportPropertyChanging("bwhtcat");
                this._bwhtcat = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("bwhtcat");
            }
        }

        /// <summary>
        /// Required byte written directly, with no lookup or range test.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        public byte disp
        {
            get
            {
                return this._disp;
            }
            set
            {
                this.ReportPropertyChanging("disp");
                this._disp = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("disp");
            }
        }

        /// <summary>
        /// Required byte, one of the thirteen byte arguments Createdischarge_main must be given.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false), DataMember]
        public byte atype
        {
            get
            {
                return this._atype;
            }
            set
            {
                this.ReportPropertyChanging("atype");
                this._atype = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("atype");
            }
        }

        /// <summary>
        /// Required byte stored separately from point_of_origin; the class never derives either one
        /// from the other.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false), DataMember]
        public byte asource
        {
            get
            {
                return this._asource;
            }
            set
            {
                this.ReportPropertyChanging("asource");
                this._asource = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("asource");
            }
        }

        /// <summary>
        /// Last of the required byte codes; the factory passes its argument of the same name
        /// straight through this setter.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false), DataMember]
        public byte point_of_origin
        {
            get
            {
                return this._point_of_origin;
            }
            set
            {
                this.ReportPropertyChanging("point_of_origin");
                this._point_of_origin = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("point_of_origin");
            }
        }

        /// <summary>
        /// Nullable short; the getter hands back null until a value has been stored, so callers
        /// should test HasValue before reading Value.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public short? dmv
        {
            get
            {
                return this._dmv;
            }
            set
            {
                this.ReportPropertyChanging("dmv");
                this._dmv = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("dmv");
            }
        }

        /// <summary>
        /// Nullable short, so a number above 32767 cannot be stored and must be checked by the
        /// caller before the cast; null means no value.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public short? birthweight
        {
            get
            {
                return this._birthweight;
            }
            set
            {
                this.ReportPropertyChanging("birthweight");
                this._birthweight = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("birthweight");
            }
        }

        /// <summary>
        /// Optional free-text column; the setter applies only the nullable-string path of
        /// SetValidValue, so length is not checked here and any limit is left to the database.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public string custom1
        {
            get
            {
                return this._custom1;
            }
            set
            {
                this.ReportPropertyChanging("custom1");
                this._custom1 = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("custom1");
            }
        }

        /// <summary>
        /// Second free-text column with the same rules as custom1; the two share no storage.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public string custom2
        {
            get
            {
                return this._custom2;
            }
            set
            {
                this.ReportPropertyChanging("custom2");
                this._custom2 = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("custom2");
            }
        }

        /// <summary>
        /// Third optional text column; assigning it reports changing and changed under the name
        /// custom3 only, leaving custom1 and custom2 untouched in the tracker.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public string custom3
        {
            get
            {
                return this._custom3;
            }
            set
            {
                this.ReportPropertyChanging("custom3");
                this._custom3 = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("custom3");
            }
        }

        /// <summary>
        /// Nullable int that refers to another record by number; the class exposes no navigation
        /// for it, so loading the referenced row is left to the caller.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public int? area_key_id
        {
            get
            {
                return this._area_key_id;
            }
            set
            {
                this.ReportPropertyChanging("area_key_id");
                this._area_key_id = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("area_key_id");
            }
        }

        /// <summary>
        /// Nullable int reference like area_key_id; null means unlinked, and a number that matches
        /// no row is not detected here.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public int? provider_key_id
        {
            get
            {
                return this._provider_key_id;
            }
            set
            {
                this.ReportPropertyChanging("provider_key_id");
                this._provider_key_id = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("provider_key_id");
            }
        }

        /// <summary>
        /// Nullable short with no lower bound in the setter, so -1 is accepted as readily as 0 or
        /// 5.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public short? los
        {
            get
            {
                return this._los;
            }
            set
            {
                this.ReportPropertyChanging("los");
                this._los = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("los");
            }
        }

        /// <summary>
        /// Nullable short stored apart from drg and ms_drg; setting one never alters the others.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public short? apr_drg
        {
            get
            {
                return this._apr_drg;
            }
            set
            {
                this.ReportPropertyChanging("apr_drg");
                this._apr_drg = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("apr_drg");
            }
        }

        /// <summary>
        /// Nullable byte stored beside apr_drg; the setter does not check that apr_drg is set when
        /// this is.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public byte? severity
        {
            get
            {
                return this._severity;
            }
            set
            {
                this.ReportPropertyChanging("severity");
                this._severity = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("severity");
            }
        }

        /// <summary>
        /// Nullable byte; reading .Value while it is null throws InvalidOperationException, whereas
        /// GetValueOrDefault() returns 0.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public byte? riskmort
        {
            get
            {
                return this._riskmort;
            }
            set
            {
                this.ReportPropertyChanging("riskmort");
                this._riskmort = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("riskmort");
            }
        }

        /// <summary>
        /// Nullable byte stored independently of riskmort; the two may hold different values, or
        /// one may be null while the other is not.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public byte? xriskmort
        {
            get
            {
                return this._xriskmort;
            }
            set
            {
                this.ReportPropertyChanging("xriskmort");
                this._xriskmort = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("xriskmort");
            }
        }

        /// <summary>
        /// Nullable short stored beside drg; nothing in this class uses it to interpret drg.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public short? drg_ver
        {
            get
            {
                return this._drg_ver;
            }
            set
            {
                this.ReportPropertyChanging("drg_ver");
                this._drg_ver = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("drg_ver");
            }
        }

        /// <summary>
        /// Nullable short with no equality guard, so assigning the same value twice still sends two
        /// pairs of notifications.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public short? drg
        {
            get
            {
                return this._drg;
            }
            set
            {
                this.ReportPropertyChanging("drg");
                this._drg = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("drg");
            }
        }

        /// <summary>
        /// Another nullable short, separate from drg, apr_drg, import_cms_drg and rates_drg, each
        /// with its own column.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public short? ms_drg
        {
            get
            {
                return this._ms_drg;
            }
            set
            {
                this.ReportPropertyChanging("ms_drg");
                this._ms_drg = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("ms_drg");
            }
        }

        /// <summary>
        /// Nullable short kept apart from import_cms_mdc; a record may carry different values in
        /// the two.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public short? mdc
        {
            get
            {
                return this._mdc;
            }
            set
            {
                this.ReportPropertyChanging("mdc");
                this._mdc = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("mdc");
            }
        }

        /// <summary>
        /// Nullable short stored as given; comparing it to any number with == gives false while it
        /// is null.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public short? icd_ver
        {
            get
            {
                return this._icd_ver;
            }
            set
            {
                this.ReportPropertyChanging("icd_ver");
                this._icd_ver = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("icd_ver");
            }
        }

        /// <summary>
        /// Nullable short; arithmetic on it lifts to int?, so mdrg + 1 is null when mdrg is null
        /// and 8 when mdrg is 7.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public short? mdrg
        {
            get
            {
                return this._mdrg;
            }
            set
            {
                this.ReportPropertyChanging("mdrg");
                this._mdrg = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("mdrg");
            }
        }

        /// <summary>
        /// Three-state flag: true, false or null, where null is written to the database as null
        /// because IsNullable=true.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? no_poa
        {
            get
            {
                return this._no_poa;
            }
            set
            {
                this.ReportPropertyChanging("no_poa");
                this._no_poa = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("no_poa");
            }
        }

        /// <summary>
        /// Required short, range -32768 to 32767; the factory takes it as an argument and the
        /// column can never be null.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        public short year
        {
            get
            {
                return this._year;
            }
            set
            {
                this.ReportPropertyChanging("year");
                this._year = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("year");
            }
        }

        /// <summary>
        /// Required byte set by the factory together with year; the setter does no range test, so
        /// any value 0 to 255 is kept.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false), DataMember]
        public byte dqtr
        {
            get
            {
                return this._dqtr;
            }
            set
            {
                this.ReportPropertyChanging("dqtr");
                this._dqtr = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("dqtr");
            }
        }

        /// <summary>
        /// Nullable flag; an if on a bool? does not compile, so conditions must say == true or test
        /// HasValue and decide what null means.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? has_medical_drg
        {
            get
            {
                return this._has_medical_drg;
            }
            set
            {
                this.ReportPropertyChanging("has_medical_drg");
                this._has_medical_drg = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("has_medical_drg");
            }
        }

        /// <summary>
        /// Nullable flag with no link to has_medical_drg in this class; both may be true, both
        /// false, or either null.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? has_surgical_drg
        {
            get
            {
                return this._has_surgical_drg;
            }
            set
            {
                this.ReportPropertyChanging("has_surgical_drg");
                this._has_surgical_drg = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("has_surgical_drg");
            }
        }

        /// <summary>
        /// Nullable flag; with &amp;, has_adult_drg &amp; false yields false even when it is null,
        /// while null &amp; true yields null.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? has_adult_drg
        {
            get
            {
                return this._has_adult_drg;
            }
            set
            {
                this.ReportPropertyChanging("has_adult_drg");
                this._has_adult_drg = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("has_adult_drg");
            }
        }

        /// <summary>
        /// Nullable flag stored independently of OR_Procedure_Count; the class does not derive one
        /// from the other.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? has_or_proc
        {
            get
            {
                return this._has_or_proc;
            }
            set
            {
                this.ReportPropertyChanging("has_or_proc");
                this._has_or_proc = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("has_or_proc");
            }
        }

        /// <summary>
        /// Nullable flag kept apart from has_or_proc; setting it raises notifications only under
        /// its own name.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? has_pediatric_or_proc
        {
            get
            {
                return this._has_pediatric_or_proc;
            }
            set
            {
                this.ReportPropertyChanging("has_pediatric_or_proc");
                this._has_pediatric_or_proc = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("has_pediatric_or_proc");
            }
        }

        /// <summary>
        /// Nullable flag separate from has_medical_drg and has_pediatric_or_proc; none of them is
        /// reconciled here.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? has_pediatric_medical_drg
        {
            get
            {
                return this._has_pediatric_medical_drg;
            }
            set
            {
                this.ReportPropertyChanging("has_pediatric_medical_drg");
                this._has_pediatric_medical_drg = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("has_pediatric_medical_drg");
            }
        }

        /// <summary>
        /// Nullable flag; with |, null | true gives true and null | false gives null.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? is_neonate
        {
            get
            {
                return this._is_neonate;
            }
            set
            {
                this.ReportPropertyChanging("is_neonate");
                this._is_neonate = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("is_neonate");
            }
        }

        /// <summary>
        /// Nullable flag independent of is_neonate; nothing here forces one when the other is set.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? is_newborn
        {
            get
            {
                return this._is_newborn;
            }
            set
            {
                this.ReportPropertyChanging("is_newborn");
                this._is_newborn = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("is_newborn");
            }
        }

        /// <summary>
        /// Nullable flag with the same three-state storage; GetValueOrDefault() reads null as
        /// false.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? is_outborn
        {
            get
            {
                return this._is_outborn;
            }
            set
            {
                this.ReportPropertyChanging("is_outborn");
                this._is_outborn = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("is_outborn");
            }
        }

        /// <summary>
        /// Nullable byte, values 0 to 255, so a number above 255 must be capped or rejected by the
        /// caller before assignment.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public byte? OR_Procedure_Count
        {
            get
            {
                return this._OR_Procedure_Count;
            }
            set
            {
                this.ReportPropertyChanging("OR_Procedure_Count");
                this._OR_Procedure_Count = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("OR_Procedure_Count");
            }
        }

        /// <summary>
        /// Nullable byte stored without a check against OR_Procedure_Count or any other column.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public byte? Cardiac_Count
        {
            get
            {
                return this._Cardiac_Count;
            }
            set
            {
                this.ReportPropertyChanging("Cardiac_Count");
                this._Cardiac_Count = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("Cardiac_Count");
            }
        }

        /// <summary>
        /// Nullable byte rather than bool, so it can hold any of 0 to 255, not just two states.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public byte? Cardiac_PDA
        {
            get
            {
                return this._Cardiac_PDA;
            }
            set
            {
                this.ReportPropertyChanging("Cardiac_PDA");
                this._Cardiac_PDA = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("Cardiac_PDA");
            }
        }

        /// <summary>
        /// Nullable byte; hpd1, hpd6 and hpd10 are three separate columns with no shared logic.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public byte? hpd1
        {
            get
            {
                return this._hpd1;
            }
            set
            {
                this.ReportPropertyChanging("hpd1");
                this._hpd1 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("hpd1");
            }
        }

        /// <summary>
        /// Nullable byte with no range check; null is allowed and every assignment notifies,
        /// whatever hpd1 holds.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public byte? hpd6
        {
            get
            {
                return this._hpd6;
            }
            set
            {
                this.ReportPropertyChanging("hpd6");
                this._hpd6 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("hpd6");
            }
        }

        /// <summary>
        /// Nullable byte; the numbering jumps from hpd6 to hpd10, so no hpd7 to hpd9 properties
        /// exist on this class.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public byte? hpd10
        {
            get
            {
                return this._hpd10;
            }
            set
            {
                this.ReportPropertyChanging("hpd10");
                this._hpd10 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("hpd10");
            }
        }

        /// <summary>
        /// Nullable byte rather than bool, so code that treats it as a yes/no value must decide how
        /// values above 1 read.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public byte? rachs_multiple
        {
            get
            {
                return this._rachs_multiple;
            }
            set
            {
                this.ReportPropertyChanging("rachs_multiple");
                this._rachs_multiple = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("rachs_multiple");
            }
        }

        /// <summary>
        /// Nullable byte; arithmetic on it gives int?, so premature_mdx4d + premature_mdx4d is 2
        /// when it holds 1 and null when it is null.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public byte? premature_mdx4d
        {
            get
            {
                return this._premature_mdx4d;
            }
            set
            {
                this.ReportPropertyChanging("premature_mdx4d");
                this._premature_mdx4d = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("premature_mdx4d");
            }
        }

        /// <summary>
        /// Nullable byte kept as a raw value; the class does not interpret it.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public byte? strcabn
        {
            get
            {
                return this._strcabn;
            }
            set
            {
                this.ReportPropertyChanging("strcabn");
                this._strcabn = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("strcabn");
            }
        }

        /// <summary>
        /// Nullable byte stored independently of the PDI1 flag, even though the names share a
        /// number.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public byte? pdi1_risk_cat
        {
            get
            {
                return this._pdi1_risk_cat;
            }
            set
            {
                this.ReportPropertyChanging("pdi1_risk_cat");
                this._pdi1_risk_cat = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("pdi1_risk_cat");
            }
        }

        /// <summary>
        /// Nullable byte; setting it never updates PDI2, PDI2_noex or PDI2_pal.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public byte? pdi2_risk_cat
        {
            get
            {
                return this._pdi2_risk_cat;
            }
            set
            {
                this.ReportPropertyChanging("pdi2_risk_cat");
                this._pdi2_risk_cat = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("pdi2_risk_cat");
            }
        }

        /// <summary>
        /// Nullable byte, one of six _risk_cat columns, with no shared storage with PDI8.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public byte? pdi8_risk_cat
        {
            get
            {
                return this._pdi8_risk_cat;
            }
            set
            {
                this.ReportPropertyChanging("pdi8_risk_cat");
                this._pdi8_risk_cat = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("pdi8_risk_cat");
            }
        }

        /// <summary>
        /// Nullable byte; null and 0 are different states, and only HasValue tells them apart.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public byte? pdi10_risk_cat
        {
            get
            {
                return this._pdi10_risk_cat;
            }
            set
            {
                this.ReportPropertyChanging("pdi10_risk_cat");
                this._pdi10_risk_cat = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("pdi10_risk_cat");
            }
        }

        /// <summary>
        /// Nullable byte stored as given, 0 through 255 or null.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public byte? pdi11_risk_cat
        {
            get
            {
                return this._pdi11_risk_cat;
            }
            set
            {
                this.ReportPropertyChanging("pdi11_risk_cat");
                this._pdi11_risk_cat = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("pdi11_risk_cat");
            }
        }

        /// <summary>
        /// Last of the six _risk_cat columns; like the others it raises change notifications on
        /// every assignment, equal or not.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public byte? pdi12_risk_cat
        {
            get
            {
                return this._pdi12_risk_cat;
            }
            set
            {
                this.ReportPropertyChanging("pdi12_risk_cat");
                this._pdi12_risk_cat = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("pdi12_risk_cat");
            }
        }

        /// <summary>
        /// Nullable int with the full signed 32-bit range; the class stores it without reading
        /// individual bits or values.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public int? comorb_flag1
        {
            get
            {
                return this._comorb_flag1;
            }
            set
            {
                this.ReportPropertyChanging("comorb_flag1");
                this._comorb_flag1 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("comorb_flag1");
            }
        }

        /// <summary>
        /// Second nullable int, independent of comorb_flag1; the class never combines them.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public int? comorb_flag2
        {
            get
            {
                return this._comorb_flag2;
            }
            set
            {
                this.ReportPropertyChanging("comorb_flag2");
                this._comorb_flag2 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("comorb_flag2");
            }
        }

        /// <summary>
        /// Third nullable int; all three share the same plain store-and-notify setter.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public int? comorb_flag3
        {
            get
            {
                return this._comorb_flag3;
            }
            set
            {
                this.ReportPropertyChanging("comorb_flag3");
                this._comorb_flag3 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("comorb_flag3");
            }
        }

        /// <summary>
        /// Nullable double; 12345.67 is held as the nearest binary value, so equality tests against
        /// decimal literals can fail and comparisons need rounding or a tolerance.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public double? totchg
        {
            get
            {
                return this._totchg;
            }
            set
            {
                this.ReportPropertyChanging("totchg");
                this._totchg = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("totchg");
            }
        }

        /// <summary>
        /// First indicator flag: three-state, with null mapped to a database null, and kept
        /// separate from EXP1_noex.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? EXP1
        {
            get
            {
                return this._EXP1;
            }
            set
            {
                this.ReportPropertyChanging("EXP1");
                this._EXP1 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("EXP1");
            }
        }

        /// <summary>
        /// Nullable flag stored independently of EXP1 and EXP2_noex; no setter here updates more
        /// than its own field.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? EXP2
        {
            get
            {
                return this._EXP2;
            }
            set
            {
                this.ReportPropertyChanging("EXP2");
                this._EXP2 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("EXP2");
            }
        }

        /// <summary>
        /// First PSI flag; the set starts at PSI2, so there is no PSI1 property for code that
        /// builds names from numbers.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PSI2
        {
            get
            {
                return this._PSI2;
            }
            set
            {
                this.ReportPropertyChanging("PSI2");
                this._PSI2 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI2");
            }
        }

        /// <summary>
        /// Three-state flag; null means not set and is saved as null rather than false.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PSI3
        {
            get
            {
                return this._PSI3;
            }
            set
            {
                this.ReportPropertyChanging("PSI3");
                this._PSI3 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI3");
            }
        }

        /// <summary>
        /// Stored apart from PSI4_noex and PSI4_pal; assigning one never copies into the others.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PSI4
        {
            get
            {
                return this._PSI4;
            }
            set
            {
                this.ReportPropertyChanging("PSI4");
                this._PSI4 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI4");
            }
        }

        /// <summary>
        /// Nullable flag; each assignment raises changing and changed under the name PSI5, even
        /// when the value is the same.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PSI5
        {
            get
            {
                return this._PSI5;
            }
            set
            {
                this.ReportPropertyChanging("PSI5");
                this._PSI5 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI5");
            }
        }

        /// <summary>
        /// Nullable flag; in LINQ to Entities a filter such as PSI6 == true excludes rows where it
        /// is null.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PSI6
        {
            get
            {
                return this._PSI6;
            }
            set
            {
                this.ReportPropertyChanging("PSI6");
                this._PSI6 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI6");
            }
        }

        /// <summary>
        /// Nullable flag; !PSI7 gives null when PSI7 is null, not true.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PSI7
        {
            get
            {
                return this._PSI7;
            }
            set
            {
                this.ReportPropertyChanging("PSI7");
                this._PSI7 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI7");
            }
        }

        /// <summary>
        /// Nullable flag stored as given, with no dependency on any other PSI flag.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PSI8
        {
            get
            {
                return this._PSI8;
            }
            set
            {
                this.ReportPropertyChanging("PSI8");
                this._PSI8 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI8");
            }
        }

        /// <summary>
        /// Nullable flag; reading PSI9.Value while it is null throws InvalidOperationException.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PSI9
        {
            get
            {
                return this._PSI9;
            }
            set
            {
                this.ReportPropertyChanging("PSI9");
                this._PSI9 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI9");
            }
        }

        /// <summary>
        /// Nullable flag; the string PSI10 passed to both notifications must stay equal to the
        /// property name for tracking to find the member.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PSI10
        {
            get
            {
                return this._PSI10;
            }
            set
            {
                this.ReportPropertyChanging("PSI10");
                this._PSI10 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI10");
            }
        }

        /// <summary>
        /// Nullable flag independent of PSI11_noex and PSI11_pal, which may hold different values
        /// at the same time.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PSI11
        {
            get
            {
                return this._PSI11;
            }
            set
            {
                this.ReportPropertyChanging("PSI11");
                this._PSI11 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI11");
            }
        }

        /// <summary>
        /// Nullable flag; GetValueOrDefault(true) would read an unset value as true and
        /// GetValueOrDefault() as false, so the chosen default changes totals.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PSI12
        {
            get
            {
                return this._PSI12;
            }
            set
            {
                this.ReportPropertyChanging("PSI12");
                this._PSI12 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI12");
            }
        }

        /// <summary>
        /// Nullable flag written through SetValidValue, which returns a bool? unchanged.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PSI13
        {
            get
            {
                return this._PSI13;
            }
            set
            {
                this.ReportPropertyChanging("PSI13");
                this._PSI13 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI13");
            }
        }

        /// <summary>
        /// Nullable flag; a record may have it null while PSI14_noex holds true or false.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PSI14
        {
            get
            {
                return this._PSI14;
            }
            set
            {
                this.ReportPropertyChanging("PSI14");
                this._PSI14 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI14");
            }
        }

        /// <summary>
        /// Nullable flag; PSI15 != false is true for null, so counting true rows must use PSI15 ==
        /// true to keep nulls out.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PSI15
        {
            get
            {
                return this._PSI15;
            }
            set
            {
                this.ReportPropertyChanging("PSI15");
                this._PSI15 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI15");
            }
        }

        /// <summary>
        /// Last PSI flag with a _pal partner; PSI17 onward have none.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PSI16
        {
            get
            {
                return this._PSI16;
            }
            set
            {
                this.ReportPropertyChanging("PSI16");
                this._PSI16 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI16");
            }
        }

        /// <summary>
        /// Nullable flag with no _pal counterpart, only PSI17_noex.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PSI17
        {
            get
            {
                return this._PSI17;
            }
            set
            {
                this.ReportPropertyChanging("PSI17");
                this._PSI17 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI17");
            }
        }

        /// <summary>
        /// Nullable flag with no equality guard, so a load that reassigns every column notifies the
        /// tracker each time.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PSI18
        {
            get
            {
                return this._PSI18;
            }
            set
            {
                this.ReportPropertyChanging("PSI18");
                this._PSI18 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI18");
            }
        }

        /// <summary>
        /// Nullable flag; after PSI19 the numbering skips to PSI21, so there is no PSI20 property.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PSI19
        {
            get
            {
                return this._PSI19;
            }
            set
            {
                this.ReportPropertyChanging("PSI19");
                this._PSI19 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI19");
            }
        }

        /// <summary>
        /// Nullable flag resuming the PSI run after the missing PSI20.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PSI21
        {
            get
            {
                return this._PSI21;
            }
            set
            {
                this.ReportPropertyChanging("PSI21");
                this._PSI21 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI21");
            }
        }

        /// <summary>
        /// Nullable flag; its value does not affect PSI21 or PSI23.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PSI22
        {
            get
            {
                return this._PSI22;
            }
            set
            {
                this.ReportPropertyChanging("PSI22");
                this._PSI22 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI22");
            }
        }

        /// <summary>
        /// Nullable flag; true, false and null are all valid stored states.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PSI23
        {
            get
            {
                return this._PSI23;
            }
            set
            {
                this.ReportPropertyChanging("PSI23");
                this._PSI23 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI23");
            }
        }

        /// <summary>
        /// Nullable flag set through the same store-and-notify setter as every other flag.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PSI24
        {
            get
            {
                return this._PSI24;
            }
            set
            {
                this.ReportPropertyChanging("PSI24");
                this._PSI24 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI24");
            }
        }

        /// <summary>
        /// Nullable flag; PSI25 and PSI25_noex are separate columns and may disagree.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PSI25
        {
            get
            {
                return this._PSI25;
            }
            set
            {
                this.ReportPropertyChanging("PSI25");
                this._PSI25 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI25");
            }
        }

        /// <summary>
        /// Nullable flag; the backing field starts null, so a new record reads null until set.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PSI26
        {
            get
            {
                return this._PSI26;
            }
            set
            {
                this.ReportPropertyChanging("PSI26");
                this._PSI26 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI26");
            }
        }

        /// <summary>
        /// Last of the run up to 27; the next PSI property is PSI41, so numbers 28 through 40 have
        /// none.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PSI27
        {
            get
            {
                return this._PSI27;
            }
            set
            {
                this.ReportPropertyChanging("PSI27");
                this._PSI27 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI27");
            }
        }

        /// <summary>
        /// Nullable flag opening the 41 to 46 run, stored like the earlier PSI flags.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PSI41
        {
            get
            {
                return this._PSI41;
            }
            set
            {
                this.ReportPropertyChanging("PSI41");
                this._PSI41 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI41");
            }
        }

        /// <summary>
        /// Nullable flag; the class holds it without deriving it from the rows in the related
        /// diagnosis or procedure collections.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PSI42
        {
            get
            {
                return this._PSI42;
            }
            set
            {
                this.ReportPropertyChanging("PSI42");
                this._PSI42 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI42");
            }
        }

        /// <summary>
        /// Nullable flag; assigning null raises both notifications and clears any earlier true or
        /// false.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PSI43
        {
            get
            {
                return this._PSI43;
            }
            set
            {
                this.ReportPropertyChanging("PSI43");
                this._PSI43 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI43");
            }
        }

        /// <summary>
        /// Nullable flag following three-valued logic in expressions, so false &amp; PSI44 is false
        /// even when PSI44 is null.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PSI44
        {
            get
            {
                return this._PSI44;
            }
            set
            {
                this.ReportPropertyChanging("PSI44");
                this._PSI44 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI44");
            }
        }

        /// <summary>
        /// Nullable flag stored independently of PSI45_noex.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PSI45
        {
            get
            {
                return this._PSI45;
            }
            set
            {
                this.ReportPropertyChanging("PSI45");
                this._PSI45 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI45");
            }
        }

        /// <summary>
        /// Last PSI flag in the main run; PSI46_noex is its only suffixed partner.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PSI46
        {
            get
            {
                return this._PSI46;
            }
            set
            {
                this.ReportPropertyChanging("PSI46");
                this._PSI46 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI46");
            }
        }

        /// <summary>
        /// First IQI flag; the set has no IQI3 or IQI10, so loops over numbers must skip them.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? IQI1
        {
            get
            {
                return this._IQI1;
            }
            set
            {
                this.ReportPropertyChanging("IQI1");
                this._IQI1 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI1");
            }
        }

        /// <summary>
        /// Nullable flag; after IQI2 the next IQI property is IQI4.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? IQI2
        {
            get
            {
                return this._IQI2;
            }
            set
            {
                this.ReportPropertyChanging("IQI2");
                this._IQI2 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI2");
            }
        }

        /// <summary>
        /// Nullable flag resuming after the missing IQI3.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? IQI4
        {
            get
            {
                return this._IQI4;
            }
            set
            {
                this.ReportPropertyChanging("IQI4");
                this._IQI4 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI4");
            }
        }

        /// <summary>
        /// Nullable flag; it holds true, false or null and nothing else.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? IQI5
        {
            get
            {
                return this._IQI5;
            }
            set
            {
                this.ReportPropertyChanging("IQI5");
                this._IQI5 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI5");
            }
        }

        /// <summary>
        /// Nullable flag whose setter calls SetValidValue, which passes a bool? through unchanged.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? IQI6
        {
            get
            {
                return this._IQI6;
            }
            set
            {
                this.ReportPropertyChanging("IQI6");
                this._IQI6 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI6");
            }
        }

        /// <summary>
        /// Nullable flag; reading .Value without testing HasValue first throws
        /// InvalidOperationException on null.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? IQI7
        {
            get
            {
                return this._IQI7;
            }
            set
            {
                this.ReportPropertyChanging("IQI7");
                this._IQI7 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI7");
            }
        }

        /// <summary>
        /// First IQI flag with a _pal partner, IQI8_pal; the two are set separately.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? IQI8
        {
            get
            {
                return this._IQI8;
            }
            set
            {
                this.ReportPropertyChanging("IQI8");
                this._IQI8 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI8");
            }
        }

        /// <summary>
        /// Nullable flag with both IQI9_noex and IQI9_pal counterparts, all three independent.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? IQI9
        {
            get
            {
                return this._IQI9;
            }
            set
            {
                this.ReportPropertyChanging("IQI9");
                this._IQI9 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI9");
            }
        }

        /// <summary>
        /// Nullable flag after the missing IQI10; IQI11 also has a _pal partner.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? IQI11
        {
            get
            {
                return this._IQI11;
            }
            set
            {
                this.ReportPropertyChanging("IQI11");
                this._IQI11 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI11");
            }
        }

        /// <summary>
        /// Nullable flag beside IQI12_noex and IQI12_pal, none derived from the others here.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? IQI12
        {
            get
            {
                return this._IQI12;
            }
            set
            {
                this.ReportPropertyChanging("IQI12");
                this._IQI12 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI12");
            }
        }

        /// <summary>
        /// Nullable flag; IQI13_pal may be true while this is null.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? IQI13
        {
            get
            {
                return this._IQI13;
            }
            set
            {
                this.ReportPropertyChanging("IQI13");
                this._IQI13 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI13");
            }
        }

        /// <summary>
        /// Last IQI flag with a _pal partner; IQI15 onward have only _noex forms.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? IQI14
        {
            get
            {
                return this._IQI14;
            }
            set
            {
                this.ReportPropertyChanging("IQI14");
                this._IQI14 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI14");
            }
        }

        /// <summary>
        /// Nullable flag with no _pal partner.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? IQI15
        {
            get
            {
                return this._IQI15;
            }
            set
            {
                this.ReportPropertyChanging("IQI15");
                this._IQI15 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI15");
            }
        }

        /// <summary>
        /// Nullable flag; assignments notify under the name IQI16 whether or not the value changed.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? IQI16
        {
            get
            {
                return this._IQI16;
            }
            set
            {
                this.ReportPropertyChanging("IQI16");
                this._IQI16 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI16");
            }
        }

        /// <summary>
        /// Nullable flag stored without reference to any other IQI flag.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? IQI17
        {
            get
            {
                return this._IQI17;
            }
            set
            {
                this.ReportPropertyChanging("IQI17");
                this._IQI17 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI17");
            }
        }

        /// <summary>
        /// Nullable flag; GetValueOrDefault() treats its null as false.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? IQI18
        {
            get
            {
                return this._IQI18;
            }
            set
            {
                this.ReportPropertyChanging("IQI18");
                this._IQI18 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI18");
            }
        }

        /// <summary>
        /// Nullable flag; null == false is false, so a row with null matches neither == true nor ==
        /// false.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? IQI19
        {
            get
            {
                return this._IQI19;
            }
            set
            {
                this.ReportPropertyChanging("IQI19");
                this._IQI19 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI19");
            }
        }

        /// <summary>
        /// Nullable flag; the setter accepts null because both the mapping and the column allow it.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? IQI20
        {
            get
            {
                return this._IQI20;
            }
            set
            {
                this.ReportPropertyChanging("IQI20");
                this._IQI20 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI20");
            }
        }

        /// <summary>
        /// Nullable flag whose column is independent of IQI21_noex.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? IQI21
        {
            get
            {
                return this._IQI21;
            }
            set
            {
                this.ReportPropertyChanging("IQI21");
                this._IQI21 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI21");
            }
        }

        /// <summary>
        /// Nullable flag; a new instance reads null here until a setter runs.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? IQI22
        {
            get
            {
                return this._IQI22;
            }
            set
            {
                this.ReportPropertyChanging("IQI22");
                this._IQI22 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI22");
            }
        }

        /// <summary>
        /// Nullable flag stored as given, with no range or dependency checks.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? IQI23
        {
            get
            {
                return this._IQI23;
            }
            set
            {
                this.ReportPropertyChanging("IQI23");
                this._IQI23 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI23");
            }
        }

        /// <summary>
        /// Nullable flag; in a LINQ to Entities query, IQI24 == null becomes an IS NULL test.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? IQI24
        {
            get
            {
                return this._IQI24;
            }
            set
            {
                this.ReportPropertyChanging("IQI24");
                this._IQI24 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI24");
            }
        }

        /// <summary>
        /// Nullable flag; the mapping allows null and so does the setter.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? IQI25
        {
            get
            {
                return this._IQI25;
            }
            set
            {
                this.ReportPropertyChanging("IQI25");
                this._IQI25 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI25");
            }
        }

        /// <summary>
        /// Nullable flag held in its own field with no shared state.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? IQI26
        {
            get
            {
                return this._IQI26;
            }
            set
            {
                this.ReportPropertyChanging("IQI26");
                this._IQI26 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI26");
            }
        }

        /// <summary>
        /// Nullable flag; changing it does not touch IQI27_noex.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? IQI27
        {
            get
            {
                return this._IQI27;
            }
            set
            {
                this.ReportPropertyChanging("IQI27");
                this._IQI27 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI27");
            }
        }

        /// <summary>
        /// Nullable flag written through the usual changing, store, changed sequence.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? IQI28
        {
            get
            {
                return this._IQI28;
            }
            set
            {
                this.ReportPropertyChanging("IQI28");
                this._IQI28 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI28");
            }
        }

        /// <summary>
        /// Nullable flag; its notification string must match the property name IQI29.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? IQI29
        {
            get
            {
                return this._IQI29;
            }
            set
            {
                this.ReportPropertyChanging("IQI29");
                this._IQI29 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI29");
            }
        }

        /// <summary>
        /// Nullable flag; true and false both survive a save, and so does null.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? IQI30
        {
            get
            {
                return this._IQI30;
            }
            set
            {
                this.ReportPropertyChanging("IQI30");
                this._IQI30 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI30");
            }
        }

        /// <summary>
        /// Nullable flag; no IQI flag here depends on another.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? IQI31
        {
            get
            {
                return this._IQI31;
            }
            set
            {
                this.ReportPropertyChanging("IQI31");
                this._IQI31 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI31");
            }
        }

        /// <summary>
        /// Nullable flag; the getter computes nothing and returns the field.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? IQI32
        {
            get
            {
                return this._IQI32;
            }
            set
            {
                this.ReportPropertyChanging("IQI32");
                this._IQI32 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI32");
            }
        }

        /// <summary>
        /// Nullable flag; the getter only returns the field, so a read never reaches the database
        /// or the tracker.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? IQI33
        {
            get
            {
                return this._IQI33;
            }
            set
            {
                this.ReportPropertyChanging("IQI33");
                this._IQI33 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI33");
            }
        }

        /// <summary>
        /// Last IQI flag in this run; IQI90 and IQI91 appear near the end of the class.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? IQI34
        {
            get
            {
                return this._IQI34;
            }
            set
            {
                this.ReportPropertyChanging("IQI34");
                this._IQI34 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI34");
            }
        }

        /// <summary>
        /// First PQI flag; the set skips PQI4 and PQI6.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PQI1
        {
            get
            {
                return this._PQI1;
            }
            set
            {
                this.ReportPropertyChanging("PQI1");
                this._PQI1 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PQI1");
            }
        }

        /// <summary>
        /// Nullable flag; no PQI flag in this class has a _pal partner.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PQI2
        {
            get
            {
                return this._PQI2;
            }
            set
            {
                this.ReportPropertyChanging("PQI2");
                this._PQI2 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PQI2");
            }
        }

        /// <summary>
        /// Nullable flag; after it the next PQI property is PQI5, not PQI4.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PQI3
        {
            get
            {
                return this._PQI3;
            }
            set
            {
                this.ReportPropertyChanging("PQI3");
                this._PQI3 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PQI3");
            }
        }

        /// <summary>
        /// Nullable flag following the missing PQI4.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PQI5
        {
            get
            {
                return this._PQI5;
            }
            set
            {
                this.ReportPropertyChanging("PQI5");
                this._PQI5 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PQI5");
            }
        }

        /// <summary>
        /// Nullable flag following the missing PQI6.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PQI7
        {
            get
            {
                return this._PQI7;
            }
            set
            {
                this.ReportPropertyChanging("PQI7");
                this._PQI7 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PQI7");
            }
        }

        /// <summary>
        /// Nullable flag; null, true and false are stored as given.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PQI8
        {
            get
            {
                return this._PQI8;
            }
            set
            {
                this.ReportPropertyChanging("PQI8");
                this._PQI8 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PQI8");
            }
        }

        /// <summary>
        /// Nullable flag independent of PQI9_noex.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PQI9
        {
            get
            {
                return this._PQI9;
            }
            set
            {
                this.ReportPropertyChanging("PQI9");
                this._PQI9 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PQI9");
            }
        }

        /// <summary>
        /// Nullable flag; reading .Value on null throws, so use HasValue or GetValueOrDefault.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PQI10
        {
            get
            {
                return this._PQI10;
            }
            set
            {
                this.ReportPropertyChanging("PQI10");
                this._PQI10 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PQI10");
            }
        }

        /// <summary>
        /// Nullable flag whose setter never skips notification, even for an equal value.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PQI11
        {
            get
            {
                return this._PQI11;
            }
            set
            {
                this.ReportPropertyChanging("PQI11");
                this._PQI11 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PQI11");
            }
        }

        /// <summary>
        /// Nullable flag held in a private field that only this property reads and writes.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PQI12
        {
            get
            {
                return this._PQI12;
            }
            set
            {
                this.ReportPropertyChanging("PQI12");
                this._PQI12 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PQI12");
            }
        }

        /// <summary>
        /// Nullable flag stored without any lookup or check.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PQI13
        {
            get
            {
                return this._PQI13;
            }
            set
            {
                this.ReportPropertyChanging("PQI13");
                this._PQI13 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PQI13");
            }
        }

        /// <summary>
        /// Nullable flag; a Count over PQI14 == true leaves null rows out.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PQI14
        {
            get
            {
                return this._PQI14;
            }
            set
            {
                this.ReportPropertyChanging("PQI14");
                this._PQI14 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PQI14");
            }
        }

        /// <summary>
        /// Nullable flag; its partner is PQI15_noex, and the two may differ.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PQI15
        {
            get
            {
                return this._PQI15;
            }
            set
            {
                this.ReportPropertyChanging("PQI15");
                this._PQI15 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PQI15");
            }
        }

        /// <summary>
        /// Last PQI flag in the main run; PQI90 to PQI92 follow after the _noex block.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PQI16
        {
            get
            {
                return this._PQI16;
            }
            set
            {
                this.ReportPropertyChanging("PQI16");
                this._PQI16 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PQI16");
            }
        }

        /// <summary>
        /// First PDI flag; pdi1_risk_cat and PDI1_pal sit beside it, each stored separately.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PDI1
        {
            get
            {
                return this._PDI1;
            }
            set
            {
                this.ReportPropertyChanging("PDI1");
                this._PDI1 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PDI1");
            }
        }

        /// <summary>
        /// Nullable flag; pdi2_risk_cat and PDI2_pal are independent of it.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PDI2
        {
            get
            {
                return this._PDI2;
            }
            set
            {
                this.ReportPropertyChanging("PDI2");
                this._PDI2 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PDI2");
            }
        }

        /// <summary>
        /// Nullable flag; the next PDI property is PDI5, as PDI4 does not exist here.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PDI3
        {
            get
            {
                return this._PDI3;
            }
            set
            {
                this.ReportPropertyChanging("PDI3");
                this._PDI3 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PDI3");
            }
        }

        /// <summary>
        /// Nullable flag following the missing PDI4.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PDI5
        {
            get
            {
                return this._PDI5;
            }
            set
            {
                this.ReportPropertyChanging("PDI5");
                this._PDI5 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PDI5");
            }
        }

        /// <summary>
        /// Nullable flag with a PDI6_pal partner set on its own.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PDI6
        {
            get
            {
                return this._PDI6;
            }
            set
            {
                this.ReportPropertyChanging("PDI6");
                this._PDI6 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PDI6");
            }
        }

        /// <summary>
        /// Nullable flag with no _pal partner, unlike PDI6 and PDI8.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PDI7
        {
            get
            {
                return this._PDI7;
            }
            set
            {
                this.ReportPropertyChanging("PDI7");
                this._PDI7 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PDI7");
            }
        }

        /// <summary>
        /// Nullable flag; pdi8_risk_cat is a byte? column that this class never reads when setting
        /// it.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PDI8
        {
            get
            {
                return this._PDI8;
            }
            set
            {
                this.ReportPropertyChanging("PDI8");
                this._PDI8 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PDI8");
            }
        }

        /// <summary>
        /// Nullable flag; assigning it does not alter PDI9_noex or PDI9_pal.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PDI9
        {
            get
            {
                return this._PDI9;
            }
            set
            {
                this.ReportPropertyChanging("PDI9");
                this._PDI9 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PDI9");
            }
        }

        /// <summary>
        /// Nullable flag; pdi10_risk_cat shares its number but is stored separately.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PDI10
        {
            get
            {
                return this._PDI10;
            }
            set
            {
                this.ReportPropertyChanging("PDI10");
                this._PDI10 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PDI10");
            }
        }

        /// <summary>
        /// Nullable flag; pdi11_risk_cat and PDI11_pal have their own setters.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PDI11
        {
            get
            {
                return this._PDI11;
            }
            set
            {
                this.ReportPropertyChanging("PDI11");
                this._PDI11 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PDI11");
            }
        }

        /// <summary>
        /// Nullable flag stored apart from pdi12_risk_cat, the last of the _risk_cat columns.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PDI12
        {
            get
            {
                return this._PDI12;
            }
            set
            {
                this.ReportPropertyChanging("PDI12");
                this._PDI12 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PDI12");
            }
        }

        /// <summary>
        /// Last PDI flag with a _pal partner; PDI14 onward have none.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PDI13
        {
            get
            {
                return this._PDI13;
            }
            set
            {
                this.ReportPropertyChanging("PDI13");
                this._PDI13 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PDI13");
            }
        }

        /// <summary>
        /// Nullable flag with only a _noex partner.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PDI14
        {
            get
            {
                return this._PDI14;
            }
            set
            {
                this.ReportPropertyChanging("PDI14");
                this._PDI14 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PDI14");
            }
        }

        /// <summary>
        /// Nullable flag stored as given; null is a valid saved state.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PDI15
        {
            get
            {
                return this._PDI15;
            }
            set
            {
                this.ReportPropertyChanging("PDI15");
                this._PDI15 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PDI15");
            }
        }

        /// <summary>
        /// Nullable flag; !PDI16 stays null when PDI16 is null.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PDI16
        {
            get
            {
                return this._PDI16;
            }
            set
            {
                this.ReportPropertyChanging("PDI16");
                this._PDI16 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PDI16");
            }
        }

        /// <summary>
        /// Nullable flag in its own column, with no dependency in the setter.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PDI17
        {
            get
            {
                return this._PDI17;
            }
            set
            {
                this.ReportPropertyChanging("PDI17");
                this._PDI17 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PDI17");
            }
        }

        /// <summary>
        /// Last PDI flag in the main run; PDI90 to PDI92 appear later.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PDI18
        {
            get
            {
                return this._PDI18;
            }
            set
            {
                this.ReportPropertyChanging("PDI18");
                this._PDI18 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PDI18");
            }
        }

        /// <summary>
        /// Nullable flag; NQI1, NQI2 and NQI3 each also have _noex and _pal forms.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? NQI1
        {
            get
            {
                return this._NQI1;
            }
            set
            {
                this.ReportPropertyChanging("NQI1");
                this._NQI1 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("NQI1");
            }
        }

        /// <summary>
        /// Nullable flag; null is saved as null, not turned into false.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? NQI2
        {
            get
            {
                return this._NQI2;
            }
            set
            {
                this.ReportPropertyChanging("NQI2");
                this._NQI2 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("NQI2");
            }
        }

        /// <summary>
        /// Last flag before the _noex block begins.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? NQI3
        {
            get
            {
                return this._NQI3;
            }
            set
            {
                this.ReportPropertyChanging("NQI3");
                this._NQI3 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("NQI3");
            }
        }

        /// <summary>
        /// First _noex flag, holding a value separate from EXP1; nothing in this class computes one
        /// from the other.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? EXP1_noex
        {
            get
            {
                return this._EXP1_noex;
            }
            set
            {
                this.ReportPropertyChanging("EXP1_noex");
                this._EXP1_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("EXP1_noex");
            }
        }

        /// <summary>
        /// Nullable _noex flag named after EXP2, with independent storage.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? EXP2_noex
        {
            get
            {
                return this._EXP2_noex;
            }
            set
            {
                this.ReportPropertyChanging("EXP2_noex");
                this._EXP2_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("EXP2_noex");
            }
        }

        /// <summary>
        /// First PSI _noex flag; like PSI2 it has no PSI1 counterpart.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PSI2_noex
        {
            get
            {
                return this._PSI2_noex;
            }
            set
            {
                this.ReportPropertyChanging("PSI2_noex");
                this._PSI2_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI2_noex");
            }
        }

        /// <summary>
        /// Nullable flag; PSI3 and PSI3_noex may hold different values at once.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PSI3_noex
        {
            get
            {
                return this._PSI3_noex;
            }
            set
            {
                this.ReportPropertyChanging("PSI3_noex");
                this._PSI3_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI3_noex");
            }
        }

        /// <summary>
        /// Nullable flag; one of three PSI4 columns with PSI4 and PSI4_pal.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PSI4_noex
        {
            get
            {
                return this._PSI4_noex;
            }
            set
            {
                this.ReportPropertyChanging("PSI4_noex");
                this._PSI4_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI4_noex");
            }
        }

        /// <summary>
        /// Nullable flag; its setter raises notifications only for PSI5_noex.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PSI5_noex
        {
            get
            {
                return this._PSI5_noex;
            }
            set
            {
                this.ReportPropertyChanging("PSI5_noex");
                this._PSI5_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI5_noex");
            }
        }

        /// <summary>
        /// Nullable flag; null here does not imply null in PSI6.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PSI6_noex
        {
            get
            {
                return this._PSI6_noex;
            }
            set
            {
                this.ReportPropertyChanging("PSI6_noex");
                this._PSI6_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI6_noex");
            }
        }

        /// <summary>
        /// Nullable flag stored with the same three-state pattern as the unsuffixed flags.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PSI7_noex
        {
            get
            {
                return this._PSI7_noex;
            }
            set
            {
                this.ReportPropertyChanging("PSI7_noex");
                this._PSI7_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI7_noex");
            }
        }

        /// <summary>
        /// Nullable flag; a query comparing PSI8 with PSI8_noex must handle null on either side,
        /// since null == true and null == false are both false.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PSI8_noex
        {
            get
            {
                return this._PSI8_noex;
            }
            set
            {
                this.ReportPropertyChanging("PSI8_noex");
                this._PSI8_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI8_noex");
            }
        }

        /// <summary>
        /// Nullable flag; GetValueOrDefault() turns null into false.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PSI9_noex
        {
            get
            {
                return this._PSI9_noex;
            }
            set
            {
                this.ReportPropertyChanging("PSI9_noex");
                this._PSI9_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI9_noex");
            }
        }

        /// <summary>
        /// Nullable flag; the name string in both notifications is PSI10_noex, which must match the
        /// property.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PSI10_noex
        {
            get
            {
                return this._PSI10_noex;
            }
            set
            {
                this.ReportPropertyChanging("PSI10_noex");
                this._PSI10_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI10_noex");
            }
        }

        /// <summary>
        /// Nullable flag; reading .Value when unset throws InvalidOperationException.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PSI11_noex
        {
            get
            {
                return this._PSI11_noex;
            }
            set
            {
                this.ReportPropertyChanging("PSI11_noex");
                this._PSI11_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI11_noex");
            }
        }

        /// <summary>
        /// Nullable flag held independently of PSI12.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PSI12_noex
        {
            get
            {
                return this._PSI12_noex;
            }
            set
            {
                this.ReportPropertyChanging("PSI12_noex");
                this._PSI12_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI12_noex");
            }
        }

        /// <summary>
        /// Nullable flag; true, false and null all round-trip through the model.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PSI13_noex
        {
            get
            {
                return this._PSI13_noex;
            }
            set
            {
                this.ReportPropertyChanging("PSI13_noex");
                this._PSI13_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI13_noex");
            }
        }

        /// <summary>
        /// Nullable flag; assigning an equal value still notifies.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PSI14_noex
        {
            get
            {
                return this._PSI14_noex;
            }
            set
            {
                this.ReportPropertyChanging("PSI14_noex");
                this._PSI14_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI14_noex");
            }
        }

        /// <summary>
        /// Nullable flag; PSI15_noex != false also counts rows where it is null.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PSI15_noex
        {
            get
            {
                return this._PSI15_noex;
            }
            set
            {
                this.ReportPropertyChanging("PSI15_noex");
                this._PSI15_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI15_noex");
            }
        }

        /// <summary>
        /// Nullable flag; the last PSI _noex whose base name also has a _pal form.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PSI16_noex
        {
            get
            {
                return this._PSI16_noex;
            }
            set
            {
                this.ReportPropertyChanging("PSI16_noex");
                this._PSI16_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI16_noex");
            }
        }

        /// <summary>
        /// Nullable flag; PSI17 has no _pal, so this and PSI17 are its only columns.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PSI17_noex
        {
            get
            {
                return this._PSI17_noex;
            }
            set
            {
                this.ReportPropertyChanging("PSI17_noex");
                this._PSI17_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI17_noex");
            }
        }

        /// <summary>
        /// Nullable flag stored without checks.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PSI18_noex
        {
            get
            {
                return this._PSI18_noex;
            }
            set
            {
                this.ReportPropertyChanging("PSI18_noex");
                this._PSI18_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI18_noex");
            }
        }

        /// <summary>
        /// Nullable flag; the next _noex name is PSI21_noex, matching the missing PSI20.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PSI19_noex
        {
            get
            {
                return this._PSI19_noex;
            }
            set
            {
                this.ReportPropertyChanging("PSI19_noex");
                this._PSI19_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI19_noex");
            }
        }

        /// <summary>
        /// Nullable flag after the gap at 20.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PSI21_noex
        {
            get
            {
                return this._PSI21_noex;
            }
            set
            {
                this.ReportPropertyChanging("PSI21_noex");
                this._PSI21_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI21_noex");
            }
        }

        /// <summary>
        /// Nullable flag; the setter stores the value directly after SetValidValue.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PSI22_noex
        {
            get
            {
                return this._PSI22_noex;
            }
            set
            {
                this.ReportPropertyChanging("PSI22_noex");
                this._PSI22_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI22_noex");
            }
        }

        /// <summary>
        /// Nullable flag with its own field and notification name.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PSI23_noex
        {
            get
            {
                return this._PSI23_noex;
            }
            set
            {
                this.ReportPropertyChanging("PSI23_noex");
                this._PSI23_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI23_noex");
            }
        }

        /// <summary>
        /// Nullable flag; new instances read null.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PSI24_noex
        {
            get
            {
                return this._PSI24_noex;
            }
            set
            {
                this.ReportPropertyChanging("PSI24_noex");
                this._PSI24_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI24_noex");
            }
        }

        /// <summary>
        /// Nullable flag independent of PSI25.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PSI25_noex
        {
            get
            {
                return this._PSI25_noex;
            }
            set
            {
                this.ReportPropertyChanging("PSI25_noex");
                this._PSI25_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI25_noex");
            }
        }

        /// <summary>
        /// Nullable flag; logic with &amp; or | follows three-valued rules, so true | PSI26_noex is
        /// true even when it is null.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PSI26_noex
        {
            get
            {
                return this._PSI26_noex;
            }
            set
            {
                this.ReportPropertyChanging("PSI26_noex");
                this._PSI26_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI26_noex");
            }
        }

        /// <summary>
        /// Nullable flag ending the run at 27; next is PSI41_noex.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PSI27_noex
        {
            get
            {
                return this._PSI27_noex;
            }
            set
            {
                this.ReportPropertyChanging("PSI27_noex");
                this._PSI27_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI27_noex");
            }
        }

        /// <summary>
        /// Nullable flag opening the 41 to 46 _noex run.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PSI41_noex
        {
            get
            {
                return this._PSI41_noex;
            }
            set
            {
                this.ReportPropertyChanging("PSI41_noex");
                this._PSI41_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI41_noex");
            }
        }

        /// <summary>
        /// Nullable flag, independent of PSI42.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PSI42_noex
        {
            get
            {
                return this._PSI42_noex;
            }
            set
            {
                this.ReportPropertyChanging("PSI42_noex");
                this._PSI42_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI42_noex");
            }
        }

        /// <summary>
        /// Nullable flag stored through SetValidValue and the notification pair.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PSI43_noex
        {
            get
            {
                return this._PSI43_noex;
            }
            set
            {
                this.ReportPropertyChanging("PSI43_noex");
                this._PSI43_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI43_noex");
            }
        }

        /// <summary>
        /// Nullable flag; null means unset and stays distinct from false.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PSI44_noex
        {
            get
            {
                return this._PSI44_noex;
            }
            set
            {
                this.ReportPropertyChanging("PSI44_noex");
                this._PSI44_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI44_noex");
            }
        }

        /// <summary>
        /// Nullable flag whose column may differ from PSI45.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PSI45_noex
        {
            get
            {
                return this._PSI45_noex;
            }
            set
            {
                this.ReportPropertyChanging("PSI45_noex");
                this._PSI45_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI45_noex");
            }
        }

        /// <summary>
        /// Last PSI _noex flag.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PSI46_noex
        {
            get
            {
                return this._PSI46_noex;
            }
            set
            {
                this.ReportPropertyChanging("PSI46_noex");
                this._PSI46_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI46_noex");
            }
        }

        /// <summary>
        /// First IQI _noex flag; like the base set there is no IQI3_noex or IQI10_noex.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? IQI1_noex
        {
            get
            {
                return this._IQI1_noex;
            }
            set
            {
                this.ReportPropertyChanging("IQI1_noex");
                this._IQI1_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI1_noex");
            }
        }

        /// <summary>
        /// Nullable flag; the next one is IQI4_noex.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? IQI2_noex
        {
            get
            {
                return this._IQI2_noex;
            }
            set
            {
                this.ReportPropertyChanging("IQI2_noex");
                this._IQI2_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI2_noex");
            }
        }

        /// <summary>
        /// Nullable flag after the missing IQI3_noex.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? IQI4_noex
        {
            get
            {
                return this._IQI4_noex;
            }
            set
            {
                this.ReportPropertyChanging("IQI4_noex");
                this._IQI4_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI4_noex");
            }
        }

        /// <summary>
        /// Nullable flag, stored apart from IQI5.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? IQI5_noex
        {
            get
            {
                return this._IQI5_noex;
            }
            set
            {
                this.ReportPropertyChanging("IQI5_noex");
                this._IQI5_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI5_noex");
            }
        }

        /// <summary>
        /// Nullable flag; null and false are distinct.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? IQI6_noex
        {
            get
            {
                return this._IQI6_noex;
            }
            set
            {
                this.ReportPropertyChanging("IQI6_noex");
                this._IQI6_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI6_noex");
            }
        }

        /// <summary>
        /// Nullable flag; HasValue tells unset from false.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? IQI7_noex
        {
            get
            {
                return this._IQI7_noex;
            }
            set
            {
                this.ReportPropertyChanging("IQI7_noex");
                this._IQI7_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI7_noex");
            }
        }

        /// <summary>
        /// Nullable flag; one of three IQI8 columns with IQI8 and IQI8_pal.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? IQI8_noex
        {
            get
            {
                return this._IQI8_noex;
            }
            set
            {
                this.ReportPropertyChanging("IQI8_noex");
                this._IQI8_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI8_noex");
            }
        }

        /// <summary>
        /// Nullable flag; IQI9, IQI9_noex and IQI9_pal are set separately.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? IQI9_noex
        {
            get
            {
                return this._IQI9_noex;
            }
            set
            {
                this.ReportPropertyChanging("IQI9_noex");
                this._IQI9_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI9_noex");
            }
        }

        /// <summary>
        /// Nullable flag following the missing IQI10_noex.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? IQI11_noex
        {
            get
            {
                return this._IQI11_noex;
            }
            set
            {
                this.ReportPropertyChanging("IQI11_noex");
                this._IQI11_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI11_noex");
            }
        }

        /// <summary>
        /// Nullable flag; its value does not feed IQI12_pal.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? IQI12_noex
        {
            get
            {
                return this._IQI12_noex;
            }
            set
            {
                this.ReportPropertyChanging("IQI12_noex");
                this._IQI12_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI12_noex");
            }
        }

        /// <summary>
        /// Nullable flag with independent storage.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? IQI13_noex
        {
            get
            {
                return this._IQI13_noex;
            }
            set
            {
                this.ReportPropertyChanging("IQI13_noex");
                this._IQI13_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI13_noex");
            }
        }

        /// <summary>
        /// Nullable flag; the last IQI _noex whose name also has a _pal form.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? IQI14_noex
        {
            get
            {
                return this._IQI14_noex;
            }
            set
            {
                this.ReportPropertyChanging("IQI14_noex");
                this._IQI14_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI14_noex");
            }
        }

        /// <summary>
        /// Nullable flag; the setter has no equality guard.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? IQI15_noex
        {
            get
            {
                return this._IQI15_noex;
            }
            set
            {
                this.ReportPropertyChanging("IQI15_noex");
                this._IQI15_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI15_noex");
            }
        }

        /// <summary>
        /// Nullable flag with three states, true, false and null.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? IQI16_noex
        {
            get
            {
                return this._IQI16_noex;
            }
            set
            {
                this.ReportPropertyChanging("IQI16_noex");
                this._IQI16_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI16_noex");
            }
        }

        /// <summary>
        /// Nullable flag; null is saved as null.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? IQI17_noex
        {
            get
            {
                return this._IQI17_noex;
            }
            set
            {
                this.ReportPropertyChanging("IQI17_noex");
                this._IQI17_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI17_noex");
            }
        }

        /// <summary>
        /// Nullable flag; its notification string is IQI18_noex.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? IQI18_noex
        {
            get
            {
                return this._IQI18_noex;
            }
            set
            {
                this.ReportPropertyChanging("IQI18_noex");
                this._IQI18_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI18_noex");
            }
        }

        /// <summary>
        /// Nullable flag; reading .Value on null throws.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? IQI19_noex
        {
            get
            {
                return this._IQI19_noex;
            }
            set
            {
                this.ReportPropertyChanging("IQI19_noex");
                this._IQI19_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI19_noex");
            }
        }

        /// <summary>
        /// Nullable flag, independent of IQI20.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? IQI20_noex
        {
            get
            {
                return this._IQI20_noex;
            }
            set
            {
                this.ReportPropertyChanging("IQI20_noex");
                this._IQI20_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI20_noex");
            }
        }

        /// <summary>
        /// Nullable flag stored as given.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? IQI21_noex
        {
            get
            {
                return this._IQI21_noex;
            }
            set
            {
                this.ReportPropertyChanging("IQI21_noex");
                this._IQI21_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI21_noex");
            }
        }

        /// <summary>
        /// Nullable flag in its own column.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? IQI22_noex
        {
            get
            {
                return this._IQI22_noex;
            }
            set
            {
                this.ReportPropertyChanging("IQI22_noex");
                this._IQI22_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI22_noex");
            }
        }

        /// <summary>
        /// Nullable flag; a filter on == true leaves out nulls.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? IQI23_noex
        {
            get
            {
                return this._IQI23_noex;
            }
            set
            {
                this.ReportPropertyChanging("IQI23_noex");
                this._IQI23_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI23_noex");
            }
        }

        /// <summary>
        /// Nullable flag; GetValueOrDefault() reads null as false.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? IQI24_noex
        {
            get
            {
                return this._IQI24_noex;
            }
            set
            {
                this.ReportPropertyChanging("IQI24_noex");
                this._IQI24_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI24_noex");
            }
        }

        /// <summary>
        /// Nullable flag; null is accepted because the setter and mapping allow it.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? IQI25_noex
        {
            get
            {
                return this._IQI25_noex;
            }
            set
            {
                this.ReportPropertyChanging("IQI25_noex");
                this._IQI25_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI25_noex");
            }
        }

        /// <summary>
        /// Nullable flag with no cross-field logic.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? IQI26_noex
        {
            get
            {
                return this._IQI26_noex;
            }
            set
            {
                this.ReportPropertyChanging("IQI26_noex");
                this._IQI26_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI26_noex");
            }
        }

        /// <summary>
        /// Nullable flag; starts null on a new record.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? IQI27_noex
        {
            get
            {
                return this._IQI27_noex;
            }
            set
            {
                this.ReportPropertyChanging("IQI27_noex");
                this._IQI27_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI27_noex");
            }
        }

        /// <summary>
        /// Nullable flag; every assignment notifies.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? IQI28_noex
        {
            get
            {
                return this._IQI28_noex;
            }
            set
            {
                this.ReportPropertyChanging("IQI28_noex");
                this._IQI28_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI28_noex");
            }
        }

        /// <summary>
        /// Nullable flag, stored independently of IQI29.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? IQI29_noex
        {
            get
            {
                return this._IQI29_noex;
            }
            set
            {
                this.ReportPropertyChanging("IQI29_noex");
                this._IQI29_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI29_noex");
            }
        }

        /// <summary>
        /// Nullable flag; !IQI30_noex is null when it is null.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? IQI30_noex
        {
            get
            {
                return this._IQI30_noex;
            }
            set
            {
                this.ReportPropertyChanging("IQI30_noex");
                this._IQI30_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI30_noex");
            }
        }

        /// <summary>
        /// Nullable flag in its own field.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? IQI31_noex
        {
            get
            {
                return this._IQI31_noex;
            }
            set
            {
                this.ReportPropertyChanging("IQI31_noex");
                this._IQI31_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI31_noex");
            }
        }

        /// <summary>
        /// Nullable flag; null, true and false all persist.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? IQI32_noex
        {
            get
            {
                return this._IQI32_noex;
            }
            set
            {
                this.ReportPropertyChanging("IQI32_noex");
                this._IQI32_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI32_noex");
            }
        }

        /// <summary>
        /// Nullable flag stored through the standard setter.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? IQI33_noex
        {
            get
            {
                return this._IQI33_noex;
            }
            set
            {
                this.ReportPropertyChanging("IQI33_noex");
                this._IQI33_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI33_noex");
            }
        }

        /// <summary>
        /// Last IQI _noex in this run; IQI90_noex and IQI91_noex come at the end of the class.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? IQI34_noex
        {
            get
            {
                return this._IQI34_noex;
            }
            set
            {
                this.ReportPropertyChanging("IQI34_noex");
                this._IQI34_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI34_noex");
            }
        }

        /// <summary>
        /// First PQI _noex flag; like the base set it skips 4 and 6.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PQI1_noex
        {
            get
            {
                return this._PQI1_noex;
            }
            set
            {
                this.ReportPropertyChanging("PQI1_noex");
                this._PQI1_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PQI1_noex");
            }
        }

        /// <summary>
        /// Nullable flag independent of PQI2.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PQI2_noex
        {
            get
            {
                return this._PQI2_noex;
            }
            set
            {
                this.ReportPropertyChanging("PQI2_noex");
                this._PQI2_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PQI2_noex");
            }
        }

        /// <summary>
        /// Nullable flag; the next one is PQI5_noex, as PQI4_noex does not exist.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PQI3_noex
        {
            get
            {
                return this._PQI3_noex;
            }
            set
            {
                this.ReportPropertyChanging("PQI3_noex");
                this._PQI3_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PQI3_noex");
            }
        }

        /// <summary>
        /// Nullable flag following the missing PQI4_noex.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PQI5_noex
        {
            get
            {
                return this._PQI5_noex;
            }
            set
            {
                this.ReportPropertyChanging("PQI5_noex");
                this._PQI5_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PQI5_noex");
            }
        }

        /// <summary>
        /// Nullable flag following the missing PQI6_noex.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PQI7_noex
        {
            get
            {
                return this._PQI7_noex;
            }
            set
            {
                this.ReportPropertyChanging("PQI7_noex");
                this._PQI7_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PQI7_noex");
            }
        }

        /// <summary>
        /// Nullable flag stored as given, true, false or null.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PQI8_noex
        {
            get
            {
                return this._PQI8_noex;
            }
            set
            {
                this.ReportPropertyChanging("PQI8_noex");
                this._PQI8_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PQI8_noex");
            }
        }

        /// <summary>
        /// Nullable flag; PQI9 may be set while this stays null.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PQI9_noex
        {
            get
            {
                return this._PQI9_noex;
            }
            set
            {
                this.ReportPropertyChanging("PQI9_noex");
                this._PQI9_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PQI9_noex");
            }
        }

        /// <summary>
        /// Nullable flag; reading .Value while unset throws InvalidOperationException.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PQI10_noex
        {
            get
            {
                return this._PQI10_noex;
            }
            set
            {
                this.ReportPropertyChanging("PQI10_noex");
                this._PQI10_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PQI10_noex");
            }
        }

        /// <summary>
        /// Nullable flag whose setter notifies on every assignment.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PQI11_noex
        {
            get
            {
                return this._PQI11_noex;
            }
            set
            {
                this.ReportPropertyChanging("PQI11_noex");
                this._PQI11_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PQI11_noex");
            }
        }

        /// <summary>
        /// Nullable flag held only in its own private field.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PQI12_noex
        {
            get
            {
                return this._PQI12_noex;
            }
            set
            {
                this.ReportPropertyChanging("PQI12_noex");
                this._PQI12_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PQI12_noex");
            }
        }

        /// <summary>
        /// Nullable flag with no checks in the setter.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PQI13_noex
        {
            get
            {
                return this._PQI13_noex;
            }
            set
            {
                this.ReportPropertyChanging("PQI13_noex");
                this._PQI13_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PQI13_noex");
            }
        }

        /// <summary>
        /// Nullable flag; counting with == true excludes its null rows.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PQI14_noex
        {
            get
            {
                return this._PQI14_noex;
            }
            set
            {
                this.ReportPropertyChanging("PQI14_noex");
                this._PQI14_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PQI14_noex");
            }
        }

        /// <summary>
        /// Nullable flag that may differ from PQI15.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PQI15_noex
        {
            get
            {
                return this._PQI15_noex;
            }
            set
            {
                this.ReportPropertyChanging("PQI15_noex");
                this._PQI15_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PQI15_noex");
            }
        }

        /// <summary>
        /// Last PQI _noex in the main run; PQI90_noex to PQI92_noex come later.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PQI16_noex
        {
            get
            {
                return this._PQI16_noex;
            }
            set
            {
                this.ReportPropertyChanging("PQI16_noex");
                this._PQI16_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PQI16_noex");
            }
        }

        /// <summary>
        /// First PDI _noex flag; PDI1, PDI1_pal and pdi1_risk_cat are each stored apart from it.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PDI1_noex
        {
            get
            {
                return this._PDI1_noex;
            }
            set
            {
                this.ReportPropertyChanging("PDI1_noex");
                this._PDI1_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PDI1_noex");
            }
        }

        /// <summary>
        /// Nullable flag independent of PDI2 and PDI2_pal.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PDI2_noex
        {
            get
            {
                return this._PDI2_noex;
            }
            set
            {
                this.ReportPropertyChanging("PDI2_noex");
                this._PDI2_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PDI2_noex");
            }
        }

        /// <summary>
        /// Nullable flag; the next is PDI5_noex, since there is no PDI4_noex.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PDI3_noex
        {
            get
            {
                return this._PDI3_noex;
            }
            set
            {
                this.ReportPropertyChanging("PDI3_noex");
                this._PDI3_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PDI3_noex");
            }
        }

        /// <summary>
        /// Nullable flag following the missing PDI4_noex.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PDI5_noex
        {
            get
            {
                return this._PDI5_noex;
            }
            set
            {
                this.ReportPropertyChanging("PDI5_noex");
                this._PDI5_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PDI5_noex");
            }
        }

        /// <summary>
        /// Nullable flag; PDI6_pal is set separately.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PDI6_noex
        {
            get
            {
                return this._PDI6_noex;
            }
            set
            {
                this.ReportPropertyChanging("PDI6_noex");
                this._PDI6_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PDI6_noex");
            }
        }

        /// <summary>
        /// Nullable flag; PDI7 has no _pal, so this is its only suffixed form.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PDI7_noex
        {
            get
            {
                return this._PDI7_noex;
            }
            set
            {
                this.ReportPropertyChanging("PDI7_noex");
                this._PDI7_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PDI7_noex");
            }
        }

        /// <summary>
        /// Nullable flag stored apart from PDI8 and pdi8_risk_cat.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PDI8_noex
        {
            get
            {
                return this._PDI8_noex;
            }
            set
            {
                this.ReportPropertyChanging("PDI8_noex");
                this._PDI8_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PDI8_noex");
            }
        }

        /// <summary>
        /// Nullable flag; null reads false through GetValueOrDefault().
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PDI9_noex
        {
            get
            {
                return this._PDI9_noex;
            }
            set
            {
                this.ReportPropertyChanging("PDI9_noex");
                this._PDI9_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PDI9_noex");
            }
        }

        /// <summary>
        /// Nullable flag with its own notification name, PDI10_noex.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PDI10_noex
        {
            get
            {
                return this._PDI10_noex;
            }
            set
            {
                this.ReportPropertyChanging("PDI10_noex");
                this._PDI10_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PDI10_noex");
            }
        }

        /// <summary>
        /// Nullable flag; null and false remain distinct states.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PDI11_noex
        {
            get
            {
                return this._PDI11_noex;
            }
            set
            {
                this.ReportPropertyChanging("PDI11_noex");
                this._PDI11_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PDI11_noex");
            }
        }

        /// <summary>
        /// Nullable flag; nothing here compares it with PDI12.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PDI12_noex
        {
            get
            {
                return this._PDI12_noex;
            }
            set
            {
                this.ReportPropertyChanging("PDI12_noex");
                this._PDI12_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PDI12_noex");
            }
        }

        /// <summary>
        /// Nullable flag; the last PDI _noex whose name has a _pal form.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PDI13_noex
        {
            get
            {
                return this._PDI13_noex;
            }
            set
            {
                this.ReportPropertyChanging("PDI13_noex");
                this._PDI13_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PDI13_noex");
            }
        }

        /// <summary>
        /// Nullable flag with no _pal partner.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PDI14_noex
        {
            get
            {
                return this._PDI14_noex;
            }
            set
            {
                this.ReportPropertyChanging("PDI14_noex");
                this._PDI14_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PDI14_noex");
            }
        }

        /// <summary>
        /// Nullable flag stored without checks.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PDI15_noex
        {
            get
            {
                return this._PDI15_noex;
            }
            set
            {
                this.ReportPropertyChanging("PDI15_noex");
                this._PDI15_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PDI15_noex");
            }
        }

        /// <summary>
        /// Nullable flag; !PDI16_noex stays null when it is null.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PDI16_noex
        {
            get
            {
                return this._PDI16_noex;
            }
            set
            {
                this.ReportPropertyChanging("PDI16_noex");
                this._PDI16_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PDI16_noex");
            }
        }

        /// <summary>
        /// Nullable flag in its own column.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PDI17_noex
        {
            get
            {
                return this._PDI17_noex;
            }
            set
            {
                this.ReportPropertyChanging("PDI17_noex");
                this._PDI17_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PDI17_noex");
            }
        }

        /// <summary>
        /// Last PDI _noex in the main run.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PDI18_noex
        {
            get
            {
                return this._PDI18_noex;
            }
            set
            {
                this.ReportPropertyChanging("PDI18_noex");
                this._PDI18_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PDI18_noex");
            }
        }

        /// <summary>
        /// First NQI _noex flag; NQI1 and NQI1_pal are stored separately.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? NQI1_noex
        {
            get
            {
                return this._NQI1_noex;
            }
            set
            {
                this.ReportPropertyChanging("NQI1_noex");
                this._NQI1_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("NQI1_noex");
            }
        }

        /// <summary>
        /// Nullable flag independent of NQI2.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? NQI2_noex
        {
            get
            {
                return this._NQI2_noex;
            }
            set
            {
                this.ReportPropertyChanging("NQI2_noex");
                this._NQI2_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("NQI2_noex");
            }
        }

        /// <summary>
        /// Last of the main _noex block.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? NQI3_noex
        {
            get
            {
                return this._NQI3_noex;
            }
            set
            {
                this.ReportPropertyChanging("NQI3_noex");
                this._NQI3_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("NQI3_noex");
            }
        }

        /// <summary>
        /// First of the PQI 90-series flags, declared after the _noex block but stored the same
        /// way.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PQI90
        {
            get
            {
                return this._PQI90;
            }
            set
            {
                this.ReportPropertyChanging("PQI90");
                this._PQI90 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PQI90");
            }
        }

        /// <summary>
        /// Nullable flag; PQI91 and PQI91_noex may disagree.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PQI91
        {
            get
            {
                return this._PQI91;
            }
            set
            {
                this.ReportPropertyChanging("PQI91");
                this._PQI91 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PQI91");
            }
        }

        /// <summary>
        /// Nullable flag; nothing here computes it from the other PQI flags.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PQI92
        {
            get
            {
                return this._PQI92;
            }
            set
            {
                this.ReportPropertyChanging("PQI92");
                this._PQI92 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PQI92");
            }
        }

        /// <summary>
        /// Nullable _noex counterpart of PQI90, held in its own field.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PQI90_noex
        {
            get
            {
                return this._PQI90_noex;
            }
            set
            {
                this.ReportPropertyChanging("PQI90_noex");
                this._PQI90_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PQI90_noex");
            }
        }

        /// <summary>
        /// Nullable flag; setting it never touches PQI91.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PQI91_noex
        {
            get
            {
                return this._PQI91_noex;
            }
            set
            {
                this.ReportPropertyChanging("PQI91_noex");
                this._PQI91_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PQI91_noex");
            }
        }

        /// <summary>
        /// Last PQI 90-series flag.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PQI92_noex
        {
            get
            {
                return this._PQI92_noex;
            }
            set
            {
                this.ReportPropertyChanging("PQI92_noex");
                this._PQI92_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PQI92_noex");
            }
        }

        /// <summary>
        /// First of the PDI 90-series flags, declared apart from the other PDI flags.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PDI90
        {
            get
            {
                return this._PDI90;
            }
            set
            {
                this.ReportPropertyChanging("PDI90");
                this._PDI90 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PDI90");
            }
        }

        /// <summary>
        /// Nullable flag; nothing here derives it from the numbered PDI flags.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PDI91
        {
            get
            {
                return this._PDI91;
            }
            set
            {
                this.ReportPropertyChanging("PDI91");
                this._PDI91 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PDI91");
            }
        }

        /// <summary>
        /// Nullable flag stored as given.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PDI92
        {
            get
            {
                return this._PDI92;
            }
            set
            {
                this.ReportPropertyChanging("PDI92");
                this._PDI92 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PDI92");
            }
        }

        /// <summary>
        /// Nullable _noex counterpart of PDI90, independent of it.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PDI90_noex
        {
            get
            {
                return this._PDI90_noex;
            }
            set
            {
                this.ReportPropertyChanging("PDI90_noex");
                this._PDI90_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PDI90_noex");
            }
        }

        /// <summary>
        /// Nullable flag; null here says nothing about PDI91.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PDI91_noex
        {
            get
            {
                return this._PDI91_noex;
            }
            set
            {
                this.ReportPropertyChanging("PDI91_noex");
                this._PDI91_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PDI91_noex");
            }
        }

        /// <summary>
        /// Last PDI 90-series flag.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PDI92_noex
        {
            get
            {
                return this._PDI92_noex;
            }
            set
            {
                this.ReportPropertyChanging("PDI92_noex");
                this._PDI92_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PDI92_noex");
            }
        }

        /// <summary>
        /// First _pal flag; this set covers only some names, starting at PSI2.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PSI2_pal
        {
            get
            {
                return this._PSI2_pal;
            }
            set
            {
                this.ReportPropertyChanging("PSI2_pal");
                this._PSI2_pal = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI2_pal");
            }
        }

        /// <summary>
        /// Nullable flag independent of PSI3 and PSI3_noex.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PSI3_pal
        {
            get
            {
                return this._PSI3_pal;
            }
            set
            {
                this.ReportPropertyChanging("PSI3_pal");
                this._PSI3_pal = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI3_pal");
            }
        }

        /// <summary>
        /// Nullable flag; one of three PSI4 columns.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PSI4_pal
        {
            get
            {
                return this._PSI4_pal;
            }
            set
            {
                this.ReportPropertyChanging("PSI4_pal");
                this._PSI4_pal = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI4_pal");
            }
        }

        /// <summary>
        /// Nullable flag; the setter notifies under PSI5_pal only.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PSI5_pal
        {
            get
            {
                return this._PSI5_pal;
            }
            set
            {
                this.ReportPropertyChanging("PSI5_pal");
                this._PSI5_pal = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI5_pal");
            }
        }

        /// <summary>
        /// Nullable flag stored as given.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PSI6_pal
        {
            get
            {
                return this._PSI6_pal;
            }
            set
            {
                this.ReportPropertyChanging("PSI6_pal");
                this._PSI6_pal = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI6_pal");
            }
        }

        /// <summary>
        /// Nullable flag; a record may have it true while PSI7 is null.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PSI7_pal
        {
            get
            {
                return this._PSI7_pal;
            }
            set
            {
                this.ReportPropertyChanging("PSI7_pal");
                this._PSI7_pal = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI7_pal");
            }
        }

        /// <summary>
        /// Nullable flag; null stays distinct from false.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PSI8_pal
        {
            get
            {
                return this._PSI8_pal;
            }
            set
            {
                this.ReportPropertyChanging("PSI8_pal");
                this._PSI8_pal = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI8_pal");
            }
        }

        /// <summary>
        /// Nullable flag; no code here copies it from PSI9.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PSI9_pal
        {
            get
            {
                return this._PSI9_pal;
            }
            set
            {
                this.ReportPropertyChanging("PSI9_pal");
                this._PSI9_pal = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI9_pal");
            }
        }

        /// <summary>
        /// Nullable flag with its own private field.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PSI10_pal
        {
            get
            {
                return this._PSI10_pal;
            }
            set
            {
                this.ReportPropertyChanging("PSI10_pal");
                this._PSI10_pal = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI10_pal");
            }
        }

        /// <summary>
        /// Nullable flag; reading .Value when unset throws.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PSI11_pal
        {
            get
            {
                return this._PSI11_pal;
            }
            set
            {
                this.ReportPropertyChanging("PSI11_pal");
                this._PSI11_pal = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI11_pal");
            }
        }

        /// <summary>
        /// Nullable flag stored through the standard setter.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PSI12_pal
        {
            get
            {
                return this._PSI12_pal;
            }
            set
            {
                this.ReportPropertyChanging("PSI12_pal");
                this._PSI12_pal = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI12_pal");
            }
        }

        /// <summary>
        /// Nullable flag; GetValueOrDefault() reads null as false.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PSI13_pal
        {
            get
            {
                return this._PSI13_pal;
            }
            set
            {
                this.ReportPropertyChanging("PSI13_pal");
                this._PSI13_pal = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI13_pal");
            }
        }

        /// <summary>
        /// Nullable flag independent of PSI14_noex.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PSI14_pal
        {
            get
            {
                return this._PSI14_pal;
            }
            set
            {
                this.ReportPropertyChanging("PSI14_pal");
                this._PSI14_pal = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI14_pal");
            }
        }

        /// <summary>
        /// Nullable flag; every assignment notifies.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PSI15_pal
        {
            get
            {
                return this._PSI15_pal;
            }
            set
            {
                this.ReportPropertyChanging("PSI15_pal");
                this._PSI15_pal = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI15_pal");
            }
        }

        /// <summary>
        /// Last PSI _pal flag; PSI17 onward have none.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PSI16_pal
        {
            get
            {
                return this._PSI16_pal;
            }
            set
            {
                this.ReportPropertyChanging("PSI16_pal");
                this._PSI16_pal = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PSI16_pal");
            }
        }

        /// <summary>
        /// First IQI _pal flag; the IQI _pal set covers only IQI8, IQI9 and IQI11 to IQI14.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? IQI8_pal
        {
            get
            {
                return this._IQI8_pal;
            }
            set
            {
                this.ReportPropertyChanging("IQI8_pal");
                this._IQI8_pal = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI8_pal");
            }
        }

        /// <summary>
        /// Nullable flag independent of IQI9 and IQI9_noex.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? IQI9_pal
        {
            get
            {
                return this._IQI9_pal;
            }
            set
            {
                this.ReportPropertyChanging("IQI9_pal");
                this._IQI9_pal = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI9_pal");
            }
        }

        /// <summary>
        /// Nullable flag; there is no IQI10_pal before it.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? IQI11_pal
        {
            get
            {
                return this._IQI11_pal;
            }
            set
            {
                this.ReportPropertyChanging("IQI11_pal");
                this._IQI11_pal = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI11_pal");
            }
        }

        /// <summary>
        /// Nullable flag stored as given.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? IQI12_pal
        {
            get
            {
                return this._IQI12_pal;
            }
            set
            {
                this.ReportPropertyChanging("IQI12_pal");
                this._IQI12_pal = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI12_pal");
            }
        }

        /// <summary>
        /// Nullable flag; null, true and false persist as given.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? IQI13_pal
        {
            get
            {
                return this._IQI13_pal;
            }
            set
            {
                this.ReportPropertyChanging("IQI13_pal");
                this._IQI13_pal = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI13_pal");
            }
        }

        /// <summary>
        /// Last IQI _pal flag.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? IQI14_pal
        {
            get
            {
                return this._IQI14_pal;
            }
            set
            {
                this.ReportPropertyChanging("IQI14_pal");
                this._IQI14_pal = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI14_pal");
            }
        }

        /// <summary>
        /// First PDI _pal flag; the PDI _pal set skips PDI4 and PDI7.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PDI1_pal
        {
            get
            {
                return this._PDI1_pal;
            }
            set
            {
                this.ReportPropertyChanging("PDI1_pal");
                this._PDI1_pal = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PDI1_pal");
            }
        }

        /// <summary>
        /// Nullable flag independent of PDI2.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PDI2_pal
        {
            get
            {
                return this._PDI2_pal;
            }
            set
            {
                this.ReportPropertyChanging("PDI2_pal");
                this._PDI2_pal = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PDI2_pal");
            }
        }

        /// <summary>
        /// Nullable flag; the next is PDI5_pal.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PDI3_pal
        {
            get
            {
                return this._PDI3_pal;
            }
            set
            {
                this.ReportPropertyChanging("PDI3_pal");
                this._PDI3_pal = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PDI3_pal");
            }
        }

        /// <summary>
        /// Nullable flag following the missing PDI4_pal.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PDI5_pal
        {
            get
            {
                return this._PDI5_pal;
            }
            set
            {
                this.ReportPropertyChanging("PDI5_pal");
                this._PDI5_pal = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PDI5_pal");
            }
        }

        /// <summary>
        /// Nullable flag; there is no PDI7_pal after it.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PDI6_pal
        {
            get
            {
                return this._PDI6_pal;
            }
            set
            {
                this.ReportPropertyChanging("PDI6_pal");
                this._PDI6_pal = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PDI6_pal");
            }
        }

        /// <summary>
        /// Nullable flag following the missing PDI7_pal.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PDI8_pal
        {
            get
            {
                return this._PDI8_pal;
            }
            set
            {
                this.ReportPropertyChanging("PDI8_pal");
                this._PDI8_pal = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PDI8_pal");
            }
        }

        /// <summary>
        /// Nullable flag stored apart from PDI9 and PDI9_noex.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PDI9_pal
        {
            get
            {
                return this._PDI9_pal;
            }
            set
            {
                this.ReportPropertyChanging("PDI9_pal");
                this._PDI9_pal = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PDI9_pal");
            }
        }

        /// <summary>
        /// Nullable flag; pdi10_risk_cat is separate from it.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? PDI10_pal
        {
            get
            {
                return this._PDI10_pal;
            }
            set
            {
                this.ReportPropertyChanging("PDI10_pal");
                this._PDI10_pal = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PDI10_pal");
            }
        }

        /// <summary>
        /// Nullable flag with its own field.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PDI11_pal
        {
            get
            {
                return this._PDI11_pal;
            }
            set
            {
                this.ReportPropertyChanging("PDI11_pal");
                this._PDI11_pal = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PDI11_pal");
            }
        }

        /// <summary>
        /// Nullable flag; null stays null on save.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PDI12_pal
        {
            get
            {
                return this._PDI12_pal;
            }
            set
            {
                this.ReportPropertyChanging("PDI12_pal");
                this._PDI12_pal = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PDI12_pal");
            }
        }

        /// <summary>
        /// Last PDI _pal flag.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? PDI13_pal
        {
            get
            {
                return this._PDI13_pal;
            }
            set
            {
                this.ReportPropertyChanging("PDI13_pal");
                this._PDI13_pal = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PDI13_pal");
            }
        }

        /// <summary>
        /// First NQI _pal flag, stored apart from NQI1 and NQI1_noex.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? NQI1_pal
        {
            get
            {
                return this._NQI1_pal;
            }
            set
            {
                this.ReportPropertyChanging("NQI1_pal");
                this._NQI1_pal = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("NQI1_pal");
            }
        }

        /// <summary>
        /// Nullable flag independent of NQI2.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? NQI2_pal
        {
            get
            {
                return this._NQI2_pal;
            }
            set
            {
                this.ReportPropertyChanging("NQI2_pal");
                this._NQI2_pal = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("NQI2_pal");
            }
        }

        /// <summary>
        /// Last _pal flag.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? NQI3_pal
        {
            get
            {
                return this._NQI3_pal;
            }
            set
            {
                this.ReportPropertyChanging("NQI3_pal");
                this._NQI3_pal = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("NQI3_pal");
            }
        }

        /// <summary>
        /// Nullable short kept apart from drg and ms_drg; setting it never alters them.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public short? import_cms_drg
        {
            get
            {
                return this._import_cms_drg;
            }
            set
            {
                this.ReportPropertyChanging("import_cms_drg");
                this._import_cms_drg = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("import_cms_drg");
            }
        }

        /// <summary>
        /// Nullable short kept apart from mdc; the two may differ.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public short? import_cms_mdc
        {
            get
            {
                return this._import_cms_mdc;
            }
            set
            {
                this.ReportPropertyChanging("import_cms_mdc");
                this._import_cms_mdc = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("import_cms_mdc");
            }
        }

        /// <summary>
        /// Nullable flag declared apart from the other IQI flags but stored the same way.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? IQI90
        {
            get
            {
                return this._IQI90;
            }
            set
            {
                this.ReportPropertyChanging("IQI90");
                this._IQI90 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI90");
            }
        }

        /// <summary>
        /// Nullable flag; nothing here derives it from IQI90.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? IQI91
        {
            get
            {
                return this._IQI91;
            }
            set
            {
                this.ReportPropertyChanging("IQI91");
                this._IQI91 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI91");
            }
        }

        /// <summary>
        /// Nullable _noex counterpart of IQI90, held independently.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public bool? IQI90_noex
        {
            get
            {
                return this._IQI90_noex;
            }
            set
            {
                this.ReportPropertyChanging("IQI90_noex");
                this._IQI90_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI90_noex");
            }
        }

        /// <summary>
        /// Nullable flag; setting it never touches IQI91.
        /// </summary>
        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        public bool? IQI91_noex
        {
            get
            {
                return this._IQI91_noex;
            }
            set
            {
                this.ReportPropertyChanging("IQI91_noex");
                this._IQI91_noex = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IQI91_noex");
            }
        }

        /// <summary>
        /// Last scalar property, a nullable short separate from every other short code column.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true), DataMember]
        public short? rates_drg
        {
            get
            {
                return this._rates_drg;
            }
            set
            {
                this.ReportPropertyChanging("rates_drg");
                this._rates_drg = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("rates_drg");
            }
        }

        /// <summary>
        /// Child diagnosis rows reached through the base RelationshipManager under the relationship
        /// named in the attribute; no field backs it. XmlIgnore and SoapIgnore keep it out of XML
        /// and SOAP output, while DataMember includes it in data contract output.
        /// </summary>
        [SoapIgnore, XmlIgnore, DataMember, EdmRelationshipNavigationProperty("MONAHRQv3Model", "qk_dd_row_number", "discharge_diagnoses")]
        public EntityCollection<discharge_diagnoses> discharge_diagnoses
        {
            get
            {
                // GetRelatedCollection returns the collection the relationship manager holds for
                // this end; adding a child to it creates the relationship rather than only a list
                // entry.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<discharge_diagnoses>("MONAHRQv3Model.qk_dd_row_number", "discharge_diagnoses");
            }
            set
            {
                // A null assignment is ignored and the existing collection stays; a non-null one
                // goes to InitializeRelatedCollection, which throws InvalidOperationException if
                // this end is already initialized or the entity is attached to a context.
                if (value != null)
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<discharge_diagnoses>("MONAHRQv3Model.qk_dd_row_number", "discharge_diagnoses", value);
                }
            }
        }

        /// <summary>
        /// Expected-value rows reached the same way as discharge_diagnoses; the relationship name
        /// string in the getter and setter must match the one in the attribute.
        /// </summary>
        [SoapIgnore, XmlIgnore, DataMember, EdmRelationshipNavigationProperty("MONAHRQv3Model", "qk_d_exp_row_number", "discharge_expected")]
        public EntityCollection<discharge_expected> discharge_expected
        {
            get
            {
                // Same relationship-manager lookup as the diagnoses getter, keyed by a different
                // relationship name.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<discharge_expected>("MONAHRQv3Model.qk_d_exp_row_number", "discharge_expected");
            }
            set
            {
                // Only a non-null collection is passed on, which lets data contract
                // deserialization hand in the collection it built.
                if (value != null)
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<discharge_expected>("MONAHRQv3Model.qk_d_exp_row_number", "discharge_expected", value);
                }
            }
        }

        /// <summary>
        /// Procedure rows, the third child collection, with the same serialization attributes in a
        /// different order, which has no effect.
        /// </summary>
        [XmlIgnore, EdmRelationshipNavigationProperty("MONAHRQv3Model", "qk_dp_row_number", "discharge_procedures"), SoapIgnore, DataMember]
        public EntityCollection<discharge_procedures> discharge_procedures
        {
            get
            {
                // Returns the tracked collection for this relationship end, never a copy built
                // here.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<discharge_procedures>("MONAHRQv3Model.qk_dp_row_number", "discharge_procedures");
            }
            set
            {
                // Null is ignored; a non-null collection is attached with the same limits as the
                // other two setters.
                if (value != null)
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<discharge_procedures>("MONAHRQv3Model.qk_dp_row_number", "discharge_procedures", value);
                }
            }
        }

        /// <summary>
        /// Builds a detached record with every non-nullable scalar set from its arguments; all
        /// nullable columns, flags and child collections are left null or empty. Because the object
        /// initializer runs the public setters, a null pstco or hospid throws ConstraintException
        /// before anything is returned.
        /// </summary>
        public static discharge_main Createdischarge_main(int row_number, string pstco, string hospid, byte age, byte age_cat, byte sex, byte payer, byte race, byte pagecat, byte agedaycat, byte bwhtcat, byte disp, byte atype, byte asource, byte point_of_origin, short year, byte dqtr)
        {
            // row_number is assigned first; when it is 0 the equality guard skips it because the
            // new object already holds 0, and the other setters raise notifications that reach no
            // context, since the object is not yet attached.
            return new discharge_main { row_number = row_number, pstco = pstco, hospid = hospid, age = age, age_cat = age_cat, sex = sex, payer = payer, race = race, pagecat = pagecat, agedaycat = agedaycat, bwhtcat = bwhtcat, disp = disp, atype = atype, asource = asource, point_of_origin = point_of_origin, year = year, dqtr = dqtr };
        }
    }
}
