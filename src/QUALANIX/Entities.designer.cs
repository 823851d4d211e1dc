using System.Data.Objects;
using System.Data.EntityClient;
using System;
using System.ComponentModel;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace QUALANIX
{
    #region Contexts
	
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    public partial class Entities : ObjectContext
    {
        #region Constructors
    
        /// <summary>
        /// Initializes a new Entities object using the connection string found in the 'Entities' section of the application configuration file.
        /// </summary>
        public Entities() : base("name=Entities", "Entities")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }

        /// <summary>
        /// Initialize a new Entities object.
        /// </summary>
        public Entities(string connectionString) : base(connectionString, "Entities")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }
    
        /// <summary>
        /// Initialize a new Entities object.
        /// </summary>
        public Entities(EntityConnection connection) : base(connection, "Entities")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }

        #endregion

        #region ObjectSet Properties

        private ObjectSet<discharge_diagnoses> _discharge_diagnoses;

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectSet<discharge_diagnoses> discharge_diagnoses
        {
            get
            {
                if ((_discharge_diagnoses == null))
                {
                    _discharge_diagnoses = CreateObjectSet<discharge_diagnoses>("discharge_diagnoses");
                }
                return _discharge_diagnoses;
            }
        }
        
        private ObjectSet<discharge_expected> _discharge_expected;

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectSet<discharge_expected> discharge_expected
        {
            get
            {
                if ((_discharge_expected == null))
                {
                    _discharge_expected = CreateObjectSet<discharge_expected>("discharge_expected");
                }
                return _discharge_expected;
            }
        }
        
        private ObjectSet<discharge_main> _discharge_main;

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectSet<discharge_main> discharge_main
        {
            get
            {
                if ((_discharge_main == null))
                {
                    _discharge_main = CreateObjectSet<discharge_main>("discharge_main");
                }
                return _discharge_main;
            }
        }
        
        private ObjectSet<discharge_procedures> _discharge_procedures;

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectSet<discharge_procedures> discharge_procedures
        {
            get
            {
                if ((_discharge_procedures == null))
                {
                    _discharge_procedures = CreateObjectSet<discharge_procedures>("discharge_procedures");
                }
                return _discharge_procedures;
            }
        }

        #endregion

        #region AddTo Methods
    
        /// <summary>
        /// Deprecated Method for adding a new object to the discharge_diagnoses EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddTodischarge_diagnoses(discharge_diagnoses discharge_diagnoses)
        {
            base.AddObject("discharge_diagnoses", discharge_diagnoses);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the discharge_expected EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddTodischarge_expected(discharge_expected discharge_expected)
        {
            base.AddObject("discharge_expected", discharge_expected);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the discharge_main EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddTodischarge_main(discharge_main discharge_main)
        {
            base.AddObject("discharge_main", discharge_main);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the discharge_procedures EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddTodischarge_procedures(discharge_procedures discharge_procedures)
        {
            base.AddObject("discharge_procedures", discharge_procedures);
        }

        #endregion

    }

    #endregion

    #region Entities

    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="MONAHRQv3Model", Name="discharge_diagnoses")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class discharge_diagnoses : EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new discharge_diagnoses object.
        /// </summary>
        /// <param name="row_number">Initial value of the row_number property.</param>
        /// <param name="num">Initial value of the num property.</param>
        /// <param name="code">Initial value of the code property.</param>
        public static discharge_diagnoses Createdischarge_diagnoses(global::System.Int32 row_number, global::System.Byte num, global::System.String code)
        {
            discharge_diagnoses discharge_diagnoses = new discharge_diagnoses();
            discharge_diagnoses.row_number = row_number;
            discharge_diagnoses.num = num;
            discharge_diagnoses.code = code;
            return discharge_diagnoses;
        }

        #endregion

        #region Primitive Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 row_number
        {
            get
            {
                return _row_number;
            }
            set
            {
                if (_row_number != value)
                {
                    Onrow_numberChanging(value);
                    ReportPropertyChanging("row_number");
                    _row_number = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("row_number");
                    Onrow_numberChanged();
                }
            }
        }
        private global::System.Int32 _row_number;
        partial void Onrow_numberChanging(global::System.Int32 value);

        partial void Onrow_numberChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Byte num
        {
            get
            {
                return _num;
            }
            set
            {
                if (_num != value)
                {
                    OnnumChanging(value);
                    ReportPropertyChanging("num");
                    _num = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("num");
                    OnnumChanged();
                }
            }
        }
        private global::System.Byte _num;
        partial void OnnumChanging(global::System.Byte value);

        partial void OnnumChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String poa
        {
            get
            {
                return _poa;
            }
            set
            {
                OnpoaChanging(value);
                ReportPropertyChanging("poa");
                _poa = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("poa");
                OnpoaChanged();
            }
        }
        private global::System.String _poa;
        partial void OnpoaChanging(global::System.String value);

        partial void OnpoaChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String code
        {
            get
            {
                return _code;
            }
            set
            {
                OncodeChanging(value);
                ReportPropertyChanging("code");
                _code = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("code");
                OncodeChanged();
            }
        }
        private global::System.String _code;
        partial void OncodeChanging(global::System.String value);

        partial void OncodeChanged();

        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnore()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("MONAHRQv3Model", "qk_dd_row_number", "discharge_main")]
        public discharge_main discharge_main
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<discharge_main>("MONAHRQv3Model.qk_dd_row_number", "discharge_main").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<discharge_main>("MONAHRQv3Model.qk_dd_row_number", "discharge_main").Value = value;
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<discharge_main> discharge_mainReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<discharge_main>("MONAHRQv3Model.qk_dd_row_number", "discharge_main");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<discharge_main>("MONAHRQv3Model.qk_dd_row_number", "discharge_main", value);
                }
            }
        }

        #endregion

    }
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="MONAHRQv3Model", Name="discharge_expected")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class discharge_expected : EntityObject
    {

        #region Factory Method
    
        /// <summary>
        /// Create a new discharge_expected object.
        /// </summary>
        /// <param name="indicator_id">Initial value of the indicator_id property.</param>
        /// <param name="row_number">Initial value of the row_number property.</param>
        /// <param name="wtd_num">Initial value of the wtd_num property.</param>
        /// <param name="rate">Initial value of the rate property.</param>
        /// <param name="weight">Initial value of the weight property.</param>
        /// <param name="wtd_num_wopoa">Initial value of the wtd_num_wopoa property.</param>
        /// <param name="rate_wopoa">Initial value of the rate_wopoa property.</param>
        /// <param name="weight_wopoa">Initial value of the weight_wopoa property.</param>
        public static discharge_expected Createdischarge_expected(global::System.Byte indicator_id, global::System.Int32 row_number, global::System.Double wtd_num, global::System.Double rate, global::System.Double weight, global::System.Double wtd_num_wopoa, global::System.Double rate_wopoa, global::System.Double weight_wopoa)
        {
            discharge_expected discharge_expected = new discharge_expected();
            discharge_expected.indicator_id = indicator_id;
            discharge_expected.row_number = row_number;
            discharge_expected.wtd_num = wtd_num;
            discharge_expected.rate = rate;
            discharge_expected.weight = weight;
            discharge_expected.wtd_num_wopoa = wtd_num_wopoa;
            discharge_expected.rate_wopoa = rate_wopoa;
            discharge_expected.weight_wopoa = weight_wopoa;
            return discharge_expected;
        }

        #endregion

        #region Primitive Properties

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Byte indicator_id
        {
            get
            {
                return _indicator_id;
            }
            set
            {
                if (_indicator_id != value)
                {
                    Onindicator_idChanging(value);
                    ReportPropertyChanging("indicator_id");
                    _indicator_id = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("indicator_id");
                    Onindicator_idChanged();
                }
            }
        }
        private global::System.Byte _indicator_id;
        partial void Onindicator_idChanging(global::System.Byte value);

        partial void Onindicator_idChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 row_number
        {
            get
            {
                return _row_number;
            }
            set
            {
                if (_row_number != value)
                {
                    Onrow_numberChanging(value);
                    ReportPropertyChanging("row_number");
                    _row_number = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("row_number");
                    Onrow_numberChanged();
                }
            }
        }
        private global::System.Int32 _row_number;
        partial void Onrow_numberChanging(global::System.Int32 value);

        partial void Onrow_numberChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Double wtd_num
        {
            get
            {
                return _wtd_num;
            }
            set
            {
                Onwtd_numChanging(value);
                ReportPropertyChanging("wtd_num");
                _wtd_num = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("wtd_num");
                Onwtd_numChanged();
            }
        }
        private global::System.Double _wtd_num;
        partial void Onwtd_numChanging(global::System.Double value);

        partial void Onwtd_numChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Double rate
        {
            get
            {
                return _rate;
            }
            set
            {
                OnrateChanging(value);
                ReportPropertyChanging("rate");
                _rate = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("rate");
                OnrateChanged();
            }
        }
        private global::System.Double _rate;
        partial void OnrateChanging(global::System.Double value);

        partial void OnrateChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Double weight
        {
            get
            {
                return _weight;
            }
            set
            {
                OnweightChanging(value);
                ReportPropertyChanging("weight");
                _weight = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("weight");
                OnweightChanged();
            }
        }
        private global::System.Double _weight;
        partial void OnweightChanging(global::System.Double value);

        partial void OnweightChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Double wtd_num_wopoa
        {
            get
            {
                return _wtd_num_wopoa;
            }
            set
            {
                Onwtd_num_wopoaChanging(value);
                ReportPropertyChanging("wtd_num_wopoa");
                _wtd_num_wopoa = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("wtd_num_wopoa");
                Onwtd_num_wopoaChanged();
            }
        }
        private global::System.Double _wtd_num_wopoa;
        partial void Onwtd_num_wopoaChanging(global::System.Double value);

        partial void Onwtd_num_wopoaChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Double rate_wopoa
        {
            get
            {
                return _rate_wopoa;
            }
            set
            {
                Onrate_wopoaChanging(value);
                ReportPropertyChanging("rate_wopoa");
                _rate_wopoa = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("rate_wopoa");
                Onrate_wopoaChanged();
            }
        }
        private global::System.Double _rate_wopoa;
        partial void Onrate_wopoaChanging(global::System.Double value);

        partial void Onrate_wopoaChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Double weight_wopoa
        {
            get
            {
                return _weight_wopoa;
            }
            set
            {
                Onweight_wopoaChanging(value);
                ReportPropertyChanging("weight_wopoa");
                _weight_wopoa = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("weight_wopoa");
                Onweight_wopoaChanged();
            }
        }
        private global::System.Double _weight_wopoa;
        partial void Onweight_wopoaChanging(global::System.Double value);

        partial void Onweight_wopoaChanged();

        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnore()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("MONAHRQv3Model", "qk_d_exp_row_number", "discharge_main")]
        public discharge_main discharge_main
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<discharge_main>("MONAHRQv3Model.qk_d_exp_row_number", "discharge_main").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<discharge_main>("MONAHRQv3Model.qk_d_exp_row_number", "discharge_main").Value = value;
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<discharge_main> discharge_mainReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<discharge_main>("MONAHRQv3Model.qk_d_exp_row_number", "discharge_main");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<discharge_main>("MONAHRQv3Model.qk_d_exp_row_number", "discharge_main", value);
                }
            }
        }

        #endregion
    }

    #endregion
}
