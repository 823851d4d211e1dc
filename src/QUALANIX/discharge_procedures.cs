/*
 * Maps one procedure entry of a discharge record onto the Entity Framework object model, linked to
 * discharge_main through the qk_dp_row_number association. row_number and num together form the
 * entity key. The other properties are the procedure code, an optional prday value and three
 * optional flags. Every setter runs the same sequence: a partial Changing hook,
 * ReportPropertyChanging, a value check through StructuralObject.SetValidValue,
 * ReportPropertyChanged, then a partial Changed hook, so the object context's change tracking
 * records each edit. The parent is never held in a field; both navigation properties look it up
 * through the relationship manager on every access.
 */
using System;
using System.Data.EntityClient;
using System.Data.Objects;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.ComponentModel;

namespace QUALANIX
{
    [Serializable()]
    [EdmEntityTypeAttribute(NamespaceName="MONAHRQv3Model", Name="discharge_procedures")]
    [DataContract(IsReference=true)]
    public partial class discharge_procedures : EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new discharge_procedures object.
        /// </summary>
        /// <param name="row_number">Initial value of the row_number property.</param>
        /// <param name="num">Initial value of the num property.</param>
        /// <param name="code">Initial value of the code property.</param>
        public static discharge_procedures Createdischarge_procedures(global::System.Int32 row_number, global::System.Byte num, global::System.String code)
        {
            // Only the three non-nullable properties are set, so prday and the three flags stay
            // null until assigned. Going through the properties rather than the fields means the
            // hooks and SetValidValue checks run here too, so a null code is rejected at creation.
            discharge_procedures discharge_procedures = new discharge_procedures();
            discharge_procedures.row_number = row_number;
            discharge_procedures.num = num;
            discharge_procedures.code = code;
            return discharge_procedures;
        }

        #endregion


        #region Primitive Properties
    
        /// <summary>
        /// First half of the composite key, which is marked EntityKeyProperty=true. Once the entity
        /// is tracked with a key, ReportPropertyChanging refuses a change to a key property.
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
                // The equality guard means assigning the current value fires no hooks or
                // notifications and never marks the entity modified. The non-key setters below
                // have no such guard.
                if (_row_number != value)
                {
                    // The Changing hook receives the incoming value while _row_number still holds
                    // the old one, so a partial implementation can compare the two or throw to
                    // cancel before anything is reported.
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
        /// Second key part, a Byte, so it ranges from 0 to 255; at most 256 rows can share one
        /// row_number.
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
        /// The only required non-key column: IsNullable=false is enforced in the setter rather than
        /// by the field type.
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
                // With no equality check, assigning the same code still raises both hooks and both
                // change reports, which marks the property modified.
                OncodeChanging(value);
                ReportPropertyChanging("code");
                // Passing false as the allow-null argument makes SetValidValue throw on a null
                // string instead of storing it.
                _code = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("code");
                OncodeChanged();
            }
        }
        private global::System.String _code;
        partial void OncodeChanging(global::System.String value);
        partial void OncodeChanged();
    
        /// <summary>
        /// A nullable Int16, so null (no value) is distinct from 0.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.Nullable<global::System.Int16> prday
        {
            get
            {
                return _prday;
            }
            set
            {
                OnprdayChanging(value);
                ReportPropertyChanging("prday");
                _prday = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("prday");
                OnprdayChanged();
            }
        }
        private Nullable<global::System.Int16> _prday;
        partial void OnprdayChanging(global::System.Nullable<global::System.Int16> value);
        partial void OnprdayChanged();
    
        /// <summary>
        /// A nullable Boolean: null, false and true are three different states, and code reading it
        /// must handle null before testing the flag.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.Nullable<global::System.Boolean> is_orproc
        {
            get
            {
                return _is_orproc;
            }
            set
            {
                Onis_orprocChanging(value);
                ReportPropertyChanging("is_orproc");
                _is_orproc = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("is_orproc");
                Onis_orprocChanged();
            }
        }
        private Nullable<global::System.Boolean> _is_orproc;
        partial void Onis_orprocChanging(global::System.Nullable<global::System.Boolean> value);
        partial void Onis_orprocChanged();
    
        /// <summary>
        /// Same three-state nullable pattern as is_orproc, kept in a separate column.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.Nullable<global::System.Boolean> is_adult_orproc
        {
            get
            {
                return _is_adult_orproc;
            }
            set
            {
                Onis_adult_orprocChanging(value);
                ReportPropertyChanging("is_adult_orproc");
                _is_adult_orproc = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("is_adult_orproc");
                Onis_adult_orprocChanged();
            }
        }
        private Nullable<global::System.Boolean> _is_adult_orproc;
        partial void Onis_adult_orprocChanging(global::System.Nullable<global::System.Boolean> value);
        partial void Onis_adult_orprocChanged();
    
        /// <summary>
        /// Same three-state nullable pattern as the other two flags.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.Nullable<global::System.Boolean> is_ped_orproc
        {
            get
            {
                return _is_ped_orproc;
            }
            set
            {
                Onis_ped_orprocChanging(value);
                ReportPropertyChanging("is_ped_orproc");
                _is_ped_orproc = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("is_ped_orproc");
                Onis_ped_orprocChanged();
            }
        }
        private Nullable<global::System.Boolean> _is_ped_orproc;
        partial void Onis_ped_orprocChanging(global::System.Nullable<global::System.Boolean> value);
        partial void Onis_ped_orprocChanged();

        #endregion

    
        #region Navigation Properties
    
        /// <summary>
        /// XmlIgnore and SoapIgnore keep the parent object out of XML and SOAP serialization, which
        /// would otherwise pull the whole parent graph in. DataMember still includes it for
        /// data-contract serialization, which the class-level IsReference=true lets handle shared
        /// references.
        /// </summary>
        [XmlIgnore]
        [SoapIgnore]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("MONAHRQv3Model", "qk_dp_row_number", "discharge_main")]
        public discharge_main discharge_main
        {
            get
            {
                // Fetches the EntityReference on every call and returns its Value. The result is
                // null when no parent is related or the parent has not been loaded into the
                // context.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<discharge_main>("MONAHRQv3Model.qk_dp_row_number", "discharge_main").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<discharge_main>("MONAHRQv3Model.qk_dp_row_number", "discharge_main").Value = value;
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
                // Returns the same reference object the property above reads, giving callers Load
                // and IsLoaded to fetch the parent explicitly.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<discharge_main>("MONAHRQv3Model.qk_dp_row_number", "discharge_main");
            }
            set
            {
                // A null assignment is ignored. Only a non-null reference reaches
                // InitializeRelatedReference, which attaches it to this entity's relationship
                // manager.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<discharge_main>("MONAHRQv3Model.qk_dp_row_number", "discharge_main", value);
                }
            }
        }

        #endregion

    }
}
