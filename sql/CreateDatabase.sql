-- CreateDatabase.sql: tables, views, stored procedure and reference rows of the QUALANIX database.
-- Run in the current (new, empty) database. Batches are separated by lines holding only GO.
-- Tables the program creates itself (FIPS_Imported, the UT_* cubes except the four inputs below,
-- the label tables of the pre-loader) are not created here.

-- ===== Program settings (Options.cs) =====
CREATE TABLE Options (
  name varchar(100) NOT NULL PRIMARY KEY,
  int_val int NULL,
  bool_val char(1) NULL,
  string_val varchar(255) NULL,
  bigint_val bigint NULL
);
GO
-- ===== Data-load wizard: input variables, codes and work tables =====
CREATE TABLE dataset_columns (
  target_column varchar(50) NOT NULL PRIMARY KEY,
  database_column varchar(50) NULL,
  database_table varchar(50) NOT NULL,
  database_num smallint NULL,
  target_type varchar(10) NOT NULL,
  is_required char(1) NOT NULL DEFAULT 'N',
  expect_leading_0 char(1) NOT NULL DEFAULT 'N',
  paired_null_check varchar(50) NULL,
  min_val int NULL,
  max_val int NULL,
  warn_on_decimals char(1) NOT NULL DEFAULT 'N',
  source varchar(12) NOT NULL DEFAULT 'FILE',
  set_nulls_to_zero char(1) NOT NULL DEFAULT 'N',
  min_string_length smallint NULL,
  max_string_length smallint NULL,
  int_bytes smallint NULL,
  sort_order int NULL,
  description varchar(255) NOT NULL,
  warning_msg varchar(255) NULL
);
GO
CREATE TABLE dataset_values (
  target_column varchar(50) NOT NULL,
  id smallint NOT NULL,
  description varchar(100) NOT NULL,
  PRIMARY KEY (target_column, id)
);
GO
CREATE TABLE automatch_columns (
  column_heading varchar(100) NOT NULL PRIMARY KEY,
  target_column varchar(50) NOT NULL
);
GO
CREATE TABLE stage_columns (
  column_number smallint NOT NULL,
  column_heading varchar(100) NULL,
  target_column varchar(50) NULL
);
GO
CREATE TABLE stage_values (
  target_column varchar(50) NOT NULL,
  value varchar(100) NULL,
  num_occurrences int NULL,
  dataset_value_id smallint NULL
);
GO
CREATE TABLE stage (
  row_number int NOT NULL,
  col1 varchar(50) NULL, col2 varchar(50) NULL, col3 varchar(50) NULL, col4 varchar(50) NULL, col5 varchar(50) NULL, col6 varchar(50) NULL, col7 varchar(50) NULL, col8 varchar(50) NULL, col9 varchar(50) NULL, col10 varchar(50) NULL,
  col11 varchar(50) NULL, col12 varchar(50) NULL, col13 varchar(50) NULL, col14 varchar(50) NULL, col15 varchar(50) NULL, col16 varchar(50) NULL, col17 varchar(50) NULL, col18 varchar(50) NULL, col19 varchar(50) NULL, col20 varchar(50) NULL,
  col21 varchar(50) NULL, col22 varchar(50) NULL, col23 varchar(50) NULL, col24 varchar(50) NULL, col25 varchar(50) NULL, col26 varchar(50) NULL, col27 varchar(50) NULL, col28 varchar(50) NULL, col29 varchar(50) NULL, col30 varchar(50) NULL,
  col31 varchar(50) NULL, col32 varchar(50) NULL, col33 varchar(50) NULL, col34 varchar(50) NULL, col35 varchar(50) NULL, col36 varchar(50) NULL, col37 varchar(50) NULL, col38 varchar(50) NULL, col39 varchar(50) NULL, col40 varchar(50) NULL,
  col41 varchar(50) NULL, col42 varchar(50) NULL, col43 varchar(50) NULL, col44 varchar(50) NULL, col45 varchar(50) NULL, col46 varchar(50) NULL, col47 varchar(50) NULL, col48 varchar(50) NULL, col49 varchar(50) NULL, col50 varchar(50) NULL,
  col51 varchar(50) NULL, col52 varchar(50) NULL, col53 varchar(50) NULL, col54 varchar(50) NULL, col55 varchar(50) NULL, col56 varchar(50) NULL, col57 varchar(50) NULL, col58 varchar(50) NULL, col59 varchar(50) NULL, col60 varchar(50) NULL,
  col61 varchar(50) NULL, col62 varchar(50) NULL, col63 varchar(50) NULL, col64 varchar(50) NULL, col65 varchar(50) NULL, col66 varchar(50) NULL, col67 varchar(50) NULL, col68 varchar(50) NULL, col69 varchar(50) NULL, col70 varchar(50) NULL,
  col71 varchar(50) NULL, col72 varchar(50) NULL, col73 varchar(50) NULL, col74 varchar(50) NULL, col75 varchar(50) NULL, col76 varchar(50) NULL, col77 varchar(50) NULL, col78 varchar(50) NULL, col79 varchar(50) NULL, col80 varchar(50) NULL,
  col81 varchar(50) NULL, col82 varchar(50) NULL, col83 varchar(50) NULL, col84 varchar(50) NULL, col85 varchar(50) NULL, col86 varchar(50) NULL, col87 varchar(50) NULL, col88 varchar(50) NULL, col89 varchar(50) NULL, col90 varchar(50) NULL,
  col91 varchar(50) NULL, col92 varchar(50) NULL, col93 varchar(50) NULL, col94 varchar(50) NULL, col95 varchar(50) NULL, col96 varchar(50) NULL, col97 varchar(50) NULL, col98 varchar(50) NULL, col99 varchar(50) NULL, col100 varchar(50) NULL,
  col101 varchar(50) NULL, col102 varchar(50) NULL, col103 varchar(50) NULL, col104 varchar(50) NULL, col105 varchar(50) NULL, col106 varchar(50) NULL, col107 varchar(50) NULL, col108 varchar(50) NULL, col109 varchar(50) NULL, col110 varchar(50) NULL,
  col111 varchar(50) NULL, col112 varchar(50) NULL, col113 varchar(50) NULL, col114 varchar(50) NULL, col115 varchar(50) NULL, col116 varchar(50) NULL, col117 varchar(50) NULL, col118 varchar(50) NULL, col119 varchar(50) NULL, col120 varchar(50) NULL,
  col121 varchar(50) NULL, col122 varchar(50) NULL, col123 varchar(50) NULL, col124 varchar(50) NULL, col125 varchar(50) NULL, col126 varchar(50) NULL, col127 varchar(50) NULL, col128 varchar(50) NULL, col129 varchar(50) NULL, col130 varchar(50) NULL,
  col131 varchar(50) NULL, col132 varchar(50) NULL, col133 varchar(50) NULL, col134 varchar(50) NULL, col135 varchar(50) NULL, col136 varchar(50) NULL, col137 varchar(50) NULL, col138 varchar(50) NULL, col139 varchar(50) NULL, col140 varchar(50) NULL,
  col141 varchar(50) NULL, col142 varchar(50) NULL, col143 varchar(50) NULL, col144 varchar(50) NULL, col145 varchar(50) NULL, col146 varchar(50) NULL, col147 varchar(50) NULL, col148 varchar(50) NULL, col149 varchar(50) NULL, col150 varchar(50) NULL,
  col151 varchar(50) NULL, col152 varchar(50) NULL, col153 varchar(50) NULL, col154 varchar(50) NULL, col155 varchar(50) NULL, col156 varchar(50) NULL, col157 varchar(50) NULL, col158 varchar(50) NULL, col159 varchar(50) NULL, col160 varchar(50) NULL,
  col161 varchar(50) NULL, col162 varchar(50) NULL, col163 varchar(50) NULL, col164 varchar(50) NULL, col165 varchar(50) NULL, col166 varchar(50) NULL, col167 varchar(50) NULL, col168 varchar(50) NULL, col169 varchar(50) NULL, col170 varchar(50) NULL,
  col171 varchar(50) NULL, col172 varchar(50) NULL, col173 varchar(50) NULL, col174 varchar(50) NULL, col175 varchar(50) NULL, col176 varchar(50) NULL, col177 varchar(50) NULL, col178 varchar(50) NULL, col179 varchar(50) NULL, col180 varchar(50) NULL,
  col181 varchar(50) NULL, col182 varchar(50) NULL, col183 varchar(50) NULL, col184 varchar(50) NULL, col185 varchar(50) NULL, col186 varchar(50) NULL, col187 varchar(50) NULL, col188 varchar(50) NULL, col189 varchar(50) NULL, col190 varchar(50) NULL,
  col191 varchar(50) NULL, col192 varchar(50) NULL, col193 varchar(50) NULL, col194 varchar(50) NULL, col195 varchar(50) NULL, col196 varchar(50) NULL, col197 varchar(50) NULL, col198 varchar(50) NULL, col199 varchar(50) NULL, col200 varchar(50) NULL
);
GO
CREATE TABLE dataset_column_statistics (
  target_column varchar(50) NULL,
  pass smallint NOT NULL,
  null_rows int NULL,
  percent_null float NULL,
  min_val int NULL,
  max_val int NULL,
  total_bad_rows int NULL
);
GO
CREATE TABLE dataset_column_errors (
  target_column varchar(50) NULL,
  pass smallint NOT NULL,
  severity smallint NOT NULL,
  num_rows int NULL,
  message varchar(255) NULL
);
GO
-- ===== Discharge data (truncated and bulk-loaded by WDataLoad by column name) =====
CREATE TABLE discharge_main (
  row_number int NOT NULL PRIMARY KEY,
  key_id varchar(20) NULL,
  pstco varchar(5) NULL,
  hospid varchar(12) NULL,
  age tinyint NULL,
  ageday smallint NULL,
  age_cat tinyint NULL,
  sex tinyint NULL,
  payer tinyint NULL,
  payer_text varchar(20) NULL,
  race tinyint NULL,
  race_text varchar(20) NULL,
  pagecat tinyint NULL,
  agedaycat tinyint NULL,
  bwhtcat tinyint NULL,
  disp tinyint NULL,
  atype tinyint NULL,
  asource tinyint NULL,
  point_of_origin tinyint NULL,
  dmv smallint NULL,
  birthweight smallint NULL,
  custom1 varchar(20) NULL,
  custom2 varchar(20) NULL,
  custom3 varchar(20) NULL,
  area_key_id int NULL,
  provider_key_id int NULL,
  los smallint NULL,
  apr_drg smallint NULL,
  severity tinyint NULL,
  riskmort tinyint NULL,
  xriskmort tinyint NULL,
  drg_ver smallint NULL,
  drg smallint NULL,
  ms_drg smallint NULL,
  mdc smallint NULL,
  icd_ver smallint NULL,
  mdrg smallint NULL,
  no_poa bit NULL,
  year smallint NULL,
  dqtr tinyint NULL,
  has_medical_drg bit NULL,
  has_surgical_drg bit NULL,
  has_adult_drg bit NULL,
  has_or_proc bit NULL,
  has_pediatric_or_proc bit NULL,
  has_pediatric_medical_drg bit NULL,
  is_neonate bit NULL,
  is_newborn bit NULL,
  is_outborn bit NULL,
  OR_Procedure_Count tinyint NULL,
  Cardiac_Count tinyint NULL,
  Cardiac_PDA tinyint NULL,
  hpd1 tinyint NULL,
  hpd6 tinyint NULL,
  hpd10 tinyint NULL,
  rachs_multiple tinyint NULL,
  premature_mdx4d tinyint NULL,
  strcabn tinyint NULL,
  pdi1_risk_cat tinyint NULL,
  pdi2_risk_cat tinyint NULL,
  pdi8_risk_cat tinyint NULL,
  pdi10_risk_cat tinyint NULL,
  pdi11_risk_cat tinyint NULL,
  pdi12_risk_cat tinyint NULL,
  comorb_flag1 int NULL,
  comorb_flag2 int NULL,
  comorb_flag3 int NULL,
  totchg float NULL,
  import_cms_drg smallint NULL,
  import_cms_mdc smallint NULL,
  rates_drg smallint NULL,
  EXP1 bit NULL, EXP2 bit NULL, PSI2 bit NULL, PSI3 bit NULL, PSI4 bit NULL, PSI5 bit NULL,
  PSI6 bit NULL, PSI7 bit NULL, PSI8 bit NULL, PSI9 bit NULL, PSI10 bit NULL, PSI11 bit NULL,
  PSI12 bit NULL, PSI13 bit NULL, PSI14 bit NULL, PSI15 bit NULL, PSI16 bit NULL, PSI17 bit NULL,
  PSI18 bit NULL, PSI19 bit NULL, PSI21 bit NULL, PSI22 bit NULL, PSI23 bit NULL, PSI24 bit NULL,
  PSI25 bit NULL, PSI26 bit NULL, PSI27 bit NULL, PSI41 bit NULL, PSI42 bit NULL, PSI43 bit NULL,
  PSI44 bit NULL, PSI45 bit NULL, PSI46 bit NULL, IQI1 bit NULL, IQI2 bit NULL, IQI4 bit NULL,
  IQI5 bit NULL, IQI6 bit NULL, IQI7 bit NULL, IQI8 bit NULL, IQI9 bit NULL, IQI11 bit NULL,
  IQI12 bit NULL, IQI13 bit NULL, IQI14 bit NULL, IQI15 bit NULL, IQI16 bit NULL, IQI17 bit NULL,
  IQI18 bit NULL, IQI19 bit NULL, IQI20 bit NULL, IQI21 bit NULL, IQI22 bit NULL, IQI23 bit NULL,
  IQI24 bit NULL, IQI25 bit NULL, IQI26 bit NULL, IQI27 bit NULL, IQI28 bit NULL, IQI29 bit NULL,
  IQI30 bit NULL, IQI31 bit NULL, IQI32 bit NULL, IQI33 bit NULL, IQI34 bit NULL, PQI1 bit NULL,
  PQI2 bit NULL, PQI3 bit NULL, PQI5 bit NULL, PQI7 bit NULL, PQI8 bit NULL, PQI9 bit NULL,
  PQI10 bit NULL, PQI11 bit NULL, PQI12 bit NULL, PQI13 bit NULL, PQI14 bit NULL, PQI15 bit NULL,
  PQI16 bit NULL, PDI1 bit NULL, PDI2 bit NULL, PDI3 bit NULL, PDI5 bit NULL, PDI6 bit NULL,
  PDI7 bit NULL, PDI8 bit NULL, PDI9 bit NULL, PDI10 bit NULL, PDI11 bit NULL, PDI12 bit NULL,
  PDI13 bit NULL, PDI14 bit NULL, PDI15 bit NULL, PDI16 bit NULL, PDI17 bit NULL, PDI18 bit NULL,
  NQI1 bit NULL, NQI2 bit NULL, NQI3 bit NULL, EXP1_noex bit NULL, EXP2_noex bit NULL, PSI2_noex bit NULL,
  PSI3_noex bit NULL, PSI4_noex bit NULL, PSI5_noex bit NULL, PSI6_noex bit NULL, PSI7_noex bit NULL, PSI8_noex bit NULL,
  PSI9_noex bit NULL, PSI10_noex bit NULL, PSI11_noex bit NULL, PSI12_noex bit NULL, PSI13_noex bit NULL, PSI14_noex bit NULL,
  PSI15_noex bit NULL, PSI16_noex bit NULL, PSI17_noex bit NULL, PSI18_noex bit NULL, PSI19_noex bit NULL, PSI21_noex bit NULL,
  PSI22_noex bit NULL, PSI23_noex bit NULL, PSI24_noex bit NULL, PSI25_noex bit NULL, PSI26_noex bit NULL, PSI27_noex bit NULL,
  PSI41_noex bit NULL, PSI42_noex bit NULL, PSI43_noex bit NULL, PSI44_noex bit NULL, PSI45_noex bit NULL, PSI46_noex bit NULL,
  IQI1_noex bit NULL, IQI2_noex bit NULL, IQI4_noex bit NULL, IQI5_noex bit NULL, IQI6_noex bit NULL, IQI7_noex bit NULL,
  IQI8_noex bit NULL, IQI9_noex bit NULL, IQI11_noex bit NULL, IQI12_noex bit NULL, IQI13_noex bit NULL, IQI14_noex bit NULL,
  IQI15_noex bit NULL, IQI16_noex bit NULL, IQI17_noex bit NULL, IQI18_noex bit NULL, IQI19_noex bit NULL, IQI20_noex bit NULL,
  IQI21_noex bit NULL, IQI22_noex bit NULL, IQI23_noex bit NULL, IQI24_noex bit NULL, IQI25_noex bit NULL, IQI26_noex bit NULL,
  IQI27_noex bit NULL, IQI28_noex bit NULL, IQI29_noex bit NULL, IQI30_noex bit NULL, IQI31_noex bit NULL, IQI32_noex bit NULL,
  IQI33_noex bit NULL, IQI34_noex bit NULL, PQI1_noex bit NULL, PQI2_noex bit NULL, PQI3_noex bit NULL, PQI5_noex bit NULL,
  PQI7_noex bit NULL, PQI8_noex bit NULL, PQI9_noex bit NULL, PQI10_noex bit NULL, PQI11_noex bit NULL, PQI12_noex bit NULL,
  PQI13_noex bit NULL, PQI14_noex bit NULL, PQI15_noex bit NULL, PQI16_noex bit NULL, PDI1_noex bit NULL, PDI2_noex bit NULL,
  PDI3_noex bit NULL, PDI5_noex bit NULL, PDI6_noex bit NULL, PDI7_noex bit NULL, PDI8_noex bit NULL, PDI9_noex bit NULL,
  PDI10_noex bit NULL, PDI11_noex bit NULL, PDI12_noex bit NULL, PDI13_noex bit NULL, PDI14_noex bit NULL, PDI15_noex bit NULL,
  PDI16_noex bit NULL, PDI17_noex bit NULL, PDI18_noex bit NULL, NQI1_noex bit NULL, NQI2_noex bit NULL, NQI3_noex bit NULL,
  PQI90 bit NULL, PQI91 bit NULL, PQI92 bit NULL, PDI90 bit NULL, PDI91 bit NULL, PDI92 bit NULL,
  IQI90 bit NULL, IQI91 bit NULL, PQI90_noex bit NULL, PQI91_noex bit NULL, PQI92_noex bit NULL, PDI90_noex bit NULL,
  PDI91_noex bit NULL, PDI92_noex bit NULL, IQI90_noex bit NULL, IQI91_noex bit NULL, PSI2_pal bit NULL, PSI3_pal bit NULL,
  PSI4_pal bit NULL, PSI5_pal bit NULL, PSI6_pal bit NULL, PSI7_pal bit NULL, PSI8_pal bit NULL, PSI9_pal bit NULL,
  PSI10_pal bit NULL, PSI11_pal bit NULL, PSI12_pal bit NULL, PSI13_pal bit NULL, PSI14_pal bit NULL, PSI15_pal bit NULL,
  PSI16_pal bit NULL, IQI8_pal bit NULL, IQI9_pal bit NULL, IQI11_pal bit NULL, IQI12_pal bit NULL, IQI13_pal bit NULL,
  IQI14_pal bit NULL, PDI1_pal bit NULL, PDI2_pal bit NULL, PDI3_pal bit NULL, PDI5_pal bit NULL, PDI6_pal bit NULL,
  PDI8_pal bit NULL, PDI9_pal bit NULL, PDI10_pal bit NULL, PDI11_pal bit NULL, PDI12_pal bit NULL, PDI13_pal bit NULL,
  NQI1_pal bit NULL, NQI2_pal bit NULL, NQI3_pal bit NULL
);
GO
CREATE TABLE discharge_diagnoses (
  row_number int NOT NULL,
  num tinyint NOT NULL,
  code varchar(5) NOT NULL,
  poa varchar(1) NULL,
  PRIMARY KEY (row_number, num)
);
GO
CREATE TABLE discharge_procedures (
  row_number int NOT NULL,
  num tinyint NOT NULL,
  code varchar(5) NOT NULL,
  prday smallint NULL,
  is_orproc bit NULL,
  is_adult_orproc bit NULL,
  is_ped_orproc bit NULL,
  PRIMARY KEY (row_number, num)
);
GO
CREATE TABLE discharge_patient_id (
  row_number int NOT NULL PRIMARY KEY,
  patient_id varchar(20) NULL,
  birth_date datetime NULL,
  admit_date datetime NULL,
  discharge_date datetime NULL
);
GO
CREATE TABLE discharge_expected (
  indicator_id tinyint NOT NULL,
  row_number int NOT NULL,
  wtd_num float NULL,
  rate float NULL,
  weight float NULL,
  wtd_num_wopoa float NULL,
  rate_wopoa float NULL,
  weight_wopoa float NULL,
  PRIMARY KEY (indicator_id, row_number)
);
GO
CREATE TABLE discharge_matching_sets (
  row_number int NOT NULL,
  set_name varchar(20) NOT NULL,
  is_primary char(1) NULL,
  poa varchar(1) NULL
);
GO
CREATE TABLE discharge_hospital (
  web_id int IDENTITY(1,1) NOT NULL,
  hospid varchar(12) NOT NULL PRIMARY KEY,
  hospstco varchar(5) NULL,
  name varchar(50) NULL,
  realname varchar(50) NULL,
  num_discharges int NULL,
  user_edited char(1) NULL DEFAULT 'N',
  selected char(1) NULL DEFAULT 'Y',
  zip varchar(5) NULL,
  cost_charge_ratio float NULL,
  region_id int NULL,
  provid varchar(12) NULL
);
GO
-- ===== States, counties, regions and lookups for the regions/hospitals wizard =====
CREATE TABLE lookup_state (
  fips_state varchar(2) NOT NULL PRIMARY KEY,
  state_name varchar(50) NOT NULL,
  abbr varchar(2) NOT NULL
);
GO
CREATE TABLE Lookup_County (
  County_FIPS varchar(5) NOT NULL PRIMARY KEY,
  State_FIPS varchar(2) NOT NULL,
  County_Name varchar(50) NOT NULL,
  [State] varchar(2) NOT NULL,
  fips_stco varchar(5) NULL,
  county_desc varchar(100) NULL,
  state_long_desc varchar(50) NULL,
  pov_cat tinyint NULL,
  minlong float NULL,
  maxlong float NULL,
  minlat float NULL,
  maxlat float NULL
);
GO
CREATE TABLE web_regions (
  region_id int NOT NULL PRIMARY KEY,
  region_title varchar(100) NULL,
  state_abbr varchar(2) NULL,
  selected char(1) NULL DEFAULT 'Y'
);
GO
CREATE TABLE ZipcodeAtlas (
  Zipcode varchar(5) NOT NULL PRIMARY KEY,
  HSAnum int NULL,
  HRRnum int NULL
);
GO
CREATE TABLE lookup_HSA (
  HSANUM int NOT NULL,
  HSACITY varchar(24) NOT NULL,
  HSASTATE varchar(2) NOT NULL
);
GO
CREATE TABLE lookup_HRR (
  HRRnum int NOT NULL PRIMARY KEY,
  HRRcity varchar(24) NOT NULL,
  HRRstate varchar(2) NOT NULL
);
GO
CREATE TABLE C2C_ratio (
  provid varchar(12) NOT NULL,
  [Year] int NOT NULL,
  C2C_ratio float NULL,
  PRIMARY KEY (provid, [Year])
);
GO
-- ===== CMS measure data (CMS_MeasureLoader); the first three are bulk-copied BY ORDINAL =====
CREATE TABLE Data_Hospital_Compare (
  Provider_ID varchar(20) NULL,
  Condition_ID int NULL,
  MeasureCode varchar(30) NULL,
  Compare_Cat int NULL,
  Score float NULL,
  Denominator int NULL,
  Score_Low float NULL,
  Score_High float NULL,
  MeasureTitle varchar(100) NULL
);
GO
CREATE TABLE Hospitals_CMS (
  source_id int NULL,
  provid varchar(12) NOT NULL PRIMARY KEY,
  name varchar(100) NULL,
  city varchar(50) NULL,
  ST varchar(2) NULL,
  zip varchar(10) NULL,
  fips_county varchar(5) NULL,
  county varchar(50) NULL,
  phone varchar(20) NULL,
  selected char(1) NULL,
  region_id int NOT NULL DEFAULT 0,
  participate char(1) NULL
);
GO
CREATE TABLE FootNotes (
  FootNote varchar(10) NULL,
  FootNoteText varchar(1000) NULL
);
GO
CREATE TABLE Measures_CMS (
  MeasureCode varchar(30) NOT NULL,
  MeasureName varchar(200) NULL
);
GO
-- ===== Website: topics, measures and measure results =====
CREATE TABLE web_topics (
  Code varchar(10) NOT NULL PRIMARY KEY,
  Name varchar(100) NOT NULL,
  Title varchar(255) NULL,
  Method varchar(1000) NULL,
  Seq int NOT NULL,
  selected char(1) NULL DEFAULT 'Y'
);
GO
CREATE TABLE web_measures (
  Code varchar(30) NOT NULL PRIMARY KEY,
  MeasureType varchar(20) NOT NULL,
  Source varchar(20) NOT NULL,
  WebName varchar(200) NOT NULL,
  ClinicalTitle varchar(255) NOT NULL,
  Title varchar(255) NULL,
  Method varchar(1000) NULL,
  [Desc] varchar(1000) NULL,
  NQF varchar(10) NOT NULL DEFAULT 'N',
  Scale_By int NOT NULL DEFAULT 1,
  Scale_Target varchar(20) NULL,
  Rate_Label varchar(100) NULL,
  BetterHighLow char(1) NULL,
  RA_Method varchar(3) NOT NULL DEFAULT 'no',
  Imported char(1) NULL DEFAULT 'N',
  Peer_Benchmark real NULL,
  Nat_Benchmark real NULL
);
GO
CREATE TABLE web_topic_measures (
  T_Code varchar(10) NOT NULL,
  M_Code varchar(30) NOT NULL,
  Seq tinyint NOT NULL,
  selected char(1) NULL DEFAULT 'N',
  PRIMARY KEY (T_Code, Seq)
);
GO
CREATE TABLE web_data (
  MeasureCode varchar(30) NOT NULL,
  Strat_ID varchar(12) NOT NULL,
  provider_ID varchar(12) NULL,
  observed_numerator int NULL,
  observed_denominator int NULL,
  observed_rate real NULL,
  observed_ci_high real NULL,
  observed_ci_low real NULL,
  risk_adjusted_rate real NULL,
  risk_adj_ci_low real NULL,
  risk_adj_ci_high real NULL,
  expected_rate real NULL,
  standard_err real NULL,
  threshold int NULL,
  Total_Cost float NULL,
  Peer_Benchmark_Rate real NULL,
  Nat_Benchmark_Rate real NULL,
  Peer_Rating varchar(5) NULL,
  Nat_Rating varchar(5) NULL,
  PRIMARY KEY (MeasureCode, Strat_ID)
);
GO
CREATE TABLE web_indicators (
  topic_id int NOT NULL,
  topic_indicator_id int NOT NULL,
  is_selected char(1) NULL
);
GO
CREATE TABLE website_links (
  pagelink varchar(255) NOT NULL,
  pathway varchar(255) NOT NULL,
  brokenlink int NULL
);
GO
-- Cube-builder inputs that the present code reads but does not build (empty; rebuilt by the cube builder when it owns them)
CREATE TABLE UT_YEAR_QUARTER (
  [year] smallint NOT NULL,
  dqtr tinyint NOT NULL,
  IS_SELECTED_UT char(1) NULL DEFAULT 'Y'
);
GO
CREATE TABLE UT_DRG_MEANS (
  DRG smallint NOT NULL PRIMARY KEY
);
GO
CREATE TABLE UT_POPSTATECAT (
  CATVAL int NOT NULL,
  POP float NULL
);
GO
CREATE TABLE UT_POPCNTYCAT (
  STCO int NOT NULL,
  CATVAL int NOT NULL,
  POP float NULL
);
GO
-- ===== Indicator definitions (patient-level report, export) and the report/indicator engine tables =====
CREATE TABLE modules (
  module varchar(3) NOT NULL PRIMARY KEY,
  description varchar(100) NOT NULL
);
GO
CREATE TABLE indicators (
  id tinyint NOT NULL PRIMARY KEY,
  module varchar(3) NOT NULL,
  indicator_number smallint NOT NULL,
  parent_indicator smallint NULL,
  name varchar(150) NOT NULL,
  description varchar(500) NOT NULL,
  NQF varchar(10) NOT NULL,
  target varchar(10) NOT NULL,
  colname varchar(20) NOT NULL,
  summary_table varchar(50) NOT NULL,
  summarize_num char(1) NOT NULL,
  summarize_den char(1) NOT NULL,
  risk_adjust_discharge char(1) NOT NULL,
  risk_adjust_pop char(1) NOT NULL,
  is_composite char(1) NOT NULL,
  is_selected char(1) NOT NULL,
  is_visible char(1) NULL,
  has_rates char(1) NULL,
  risk_adj_method varchar(10) NOT NULL,
  denominator_target varchar(10) NULL,
  total_numerator int NULL,
  total_denominator int NULL
);
GO
CREATE TABLE comorbidities (
  id tinyint NOT NULL PRIMARY KEY,
  name varchar(50) NOT NULL,
  discharge_var varchar(20) NOT NULL,
  mask int NOT NULL,
  visible char(1) NULL
);
GO
CREATE TABLE indicator_tabs (
  level1 varchar(50) NOT NULL,
  level2 varchar(100) NULL,
  module varchar(3) NOT NULL,
  indicator_number smallint NOT NULL
);
GO
CREATE TABLE indicator_rules (
  id smallint NOT NULL PRIMARY KEY,
  module varchar(3) NOT NULL,
  indicator_number smallint NULL,
  task varchar(30) NULL,
  clause_type varchar(30) NULL,
  exclusion_number tinyint NULL,
  pal_code varchar(20) NULL,
  comorbidity_bit varchar(50) NULL,
  bool_var varchar(50) NULL,
  where_clause varchar(4000) NULL,
  sql_statement varchar(4000) NULL,
  proc_set_1_option varchar(30) NULL,
  proc_set_1 varchar(20) NULL,
  proc_set_2_option varchar(30) NULL,
  proc_set_2 varchar(20) NULL,
  diag_set_1_option varchar(30) NULL,
  diag_set_1 varchar(20) NULL,
  diag_set_2_option varchar(30) NULL,
  diag_set_2 varchar(20) NULL,
  two_proc_option varchar(30) NULL,
  two_diag_option varchar(30) NULL,
  drg_set_option varchar(30) NULL,
  drg_set varchar(20) NULL,
  msdrg_set_option varchar(30) NULL,
  msdrg_set varchar(20) NULL,
  mdrg_set_option varchar(30) NULL,
  mdrg_set varchar(20) NULL,
  proc_date_offset smallint NULL
);
GO
CREATE TABLE indicator_rates (
  indicator_id tinyint NOT NULL,
  module varchar(3) NOT NULL,
  indicator_number smallint NOT NULL,
  has_poa char(1) NOT NULL,
  has_povcat char(1) NULL,
  intercept_term float NULL,
  pop_rate float NULL,
  intercept_term_wopoa float NULL,
  pop_rate_wopoa float NULL,
  signal float NULL,
  signal_wopoa float NULL
);
GO
CREATE TABLE ra_parameters (
  has_poa char(1) NOT NULL
);
GO
CREATE TABLE icd9cm_sets (
  name varchar(20) NOT NULL PRIMARY KEY,
  description varchar(255) NULL
);
GO
CREATE TABLE drg_sets (
  name varchar(20) NOT NULL PRIMARY KEY,
  description varchar(255) NULL
);
GO
CREATE TABLE msdrg_sets (
  name varchar(20) NOT NULL PRIMARY KEY,
  description varchar(255) NULL
);
GO
CREATE TABLE mdrg_sets (
  name varchar(20) NOT NULL PRIMARY KEY,
  description varchar(255) NULL
);
GO
CREATE TABLE icd9cm_codes (
  code varchar(5) NOT NULL,
  set_name varchar(20) NOT NULL,
  description varchar(255) NULL
);
GO
CREATE TABLE drg_codes (
  drg smallint NOT NULL,
  set_name varchar(20) NOT NULL,
  description varchar(255) NULL
);
GO
CREATE TABLE msdrg_codes (
  ms_drg smallint NOT NULL,
  set_name varchar(20) NOT NULL,
  description varchar(255) NULL
);
GO
CREATE TABLE mdrg_codes (
  mdrg smallint NOT NULL,
  set_name varchar(20) NOT NULL
);
GO
CREATE TABLE lookup_drg (
  drg smallint NOT NULL PRIMARY KEY,
  drg_desc varchar(255) NULL,
  mdrg smallint NULL
);
GO
CREATE TABLE lookup_msdrg (
  ms_drg smallint NOT NULL PRIMARY KEY,
  msdrg_desc varchar(255) NULL,
  mdrg smallint NULL
);
GO
CREATE TABLE lookup_mdc (
  mdc smallint NOT NULL PRIMARY KEY,
  mdc_desc varchar(255) NULL
);
GO
CREATE TABLE lookup_birthweight_cat (
  id tinyint NOT NULL PRIMARY KEY,
  name varchar(50) NULL
);
GO
CREATE TABLE lookup_year_quarter (
  [year] smallint NULL,
  dqtr tinyint NULL,
  num_rows int NULL,
  is_selected_provider char(1) NULL,
  is_selected_area char(1) NULL,
  population_multiplier float NULL,
  census_pop_year smallint NULL
);
GO
CREATE TABLE lookup_area_year (
  [year] smallint NOT NULL
);
GO
CREATE TABLE stratifiers (
  id smallint NOT NULL PRIMARY KEY,
  name varchar(50) NOT NULL,
  column_name varchar(50) NOT NULL,
  text_column_name varchar(50) NULL,
  lookup_table varchar(50) NULL,
  strat_desc varchar(50) NULL,
  has_input_mapped char(1) NULL,
  num_values int NULL,
  target varchar(10) NULL,
  avail_for_reports char(1) NULL,
  display_order int NULL,
  disallow_ra_rate char(1) NULL
);
GO
CREATE TABLE stratifier_groups (
  group_number int NOT NULL,
  group_target varchar(10) NOT NULL,
  sort_order int NOT NULL,
  strat_id smallint NOT NULL
);
GO
CREATE TABLE sum_provider_keys (
  id int NOT NULL,
  hospid varchar(12) NULL,
  pstco varchar(5) NULL,
  [year] smallint NULL,
  dqtr tinyint NULL
);
GO
CREATE TABLE sum_area_keys (
  id int NOT NULL,
  hospid varchar(12) NULL,
  pstco varchar(5) NULL,
  [year] smallint NULL,
  dqtr tinyint NULL
);
GO
CREATE TABLE sum_provider_numerator (
  stratifier_key_id int NOT NULL,
  indicator_id tinyint NOT NULL,
  numerator float NULL,
  denominator float NULL,
  expected_numerator float NULL,
  expected_dse float NULL
);
GO
CREATE TABLE sum_provider_w_denominator (
  stratifier_key_id int NOT NULL,
  indicator_id tinyint NOT NULL,
  numerator float NULL,
  denominator float NULL,
  expected_numerator float NULL,
  expected_dse float NULL
);
GO
CREATE TABLE sum_provider_w_denom_wopoa (
  stratifier_key_id int NOT NULL,
  indicator_id tinyint NOT NULL,
  numerator float NULL,
  denominator float NULL,
  expected_numerator float NULL,
  expected_dse float NULL
);
GO
CREATE TABLE sum_area_numerator (
  stratifier_key_id int NOT NULL,
  indicator_id tinyint NOT NULL,
  numerator float NULL,
  denominator float NULL,
  expected_numerator float NULL,
  expected_dse float NULL
);
GO
CREATE TABLE sum_area_w_denominator (
  stratifier_key_id int NOT NULL,
  indicator_id tinyint NOT NULL,
  numerator float NULL,
  denominator float NULL,
  expected_numerator float NULL,
  expected_dse float NULL
);
GO
CREATE TABLE report_list (
  id int NOT NULL PRIMARY KEY,
  name varchar(100) NULL,
  target varchar(30) NULL,
  num_strats int NULL,
  strats varchar(300) NULL,
  has_observed_rates varchar(1) NULL,
  has_expected_rates varchar(1) NULL,
  has_risk_adj_rates varchar(1) NULL,
  has_smoothed_rates varchar(1) NULL,
  has_conf_interval varchar(1) NULL,
  has_cell_suppression varchar(1) NULL,
  indicators_as_columns varchar(1) NULL,
  show_indicator_names varchar(1) NULL,
  has_pop_rates varchar(1) NULL,
  has_oe_ratio varchar(1) NULL,
  rates_per int NULL,
  supression_size smallint NULL,
  date_generated datetime NULL,
  source_data_filename varchar(200) NULL,
  loaded_from varchar(10) NULL,
  strat_1_name varchar(50) NULL, strat_2_name varchar(50) NULL, strat_3_name varchar(50) NULL,
  strat_4_name varchar(50) NULL, strat_5_name varchar(50) NULL, strat_6_name varchar(50) NULL,
  strat_7_name varchar(50) NULL, strat_8_name varchar(50) NULL, strat_9_name varchar(50) NULL,
  strat_10_name varchar(50) NULL
);
GO
CREATE TABLE report_data (
  report_id int NOT NULL,
  module varchar(3) NULL,
  indicator_number smallint NULL,
  composite_id smallint NULL,
  is_total_row char(1) NULL,
  strat1 varchar(50) NULL, strat2 varchar(50) NULL, strat3 varchar(50) NULL, strat4 varchar(50) NULL,
  strat5 varchar(50) NULL, strat6 varchar(50) NULL, strat7 varchar(50) NULL, strat8 varchar(50) NULL,
  strat9 varchar(50) NULL, strat10 varchar(50) NULL,
  observed_numerator int NULL,
  observed_denominator int NULL,
  expected_numerator float NULL,
  expected_dse float NULL,
  pcount float NULL,
  observed_rate float NULL,
  expected_rate float NULL,
  risk_adjusted_rate float NULL,
  smoothed_rate float NULL,
  pop_rate float NULL,
  signal float NULL,
  oe_ratio float NULL,
  observed_se float NULL,
  expected_se float NULL,
  observed_ci_low float NULL,
  observed_ci_high float NULL,
  risk_adj_ci_low float NULL,
  risk_adj_ci_high float NULL,
  sort_order int NULL
);
GO
CREATE TABLE report_data_composite (
  composite_name varchar(50) NULL,
  strat1 varchar(50) NULL,
  strat2 varchar(50) NULL,
  strat3 varchar(50) NULL,
  COMP1 float NULL,
  COMP1VAR float NULL,
  COMP1SE float NULL,
  COMP1WHT float NULL,
  COMP1LB float NULL,
  COMP1UB float NULL
);
GO
CREATE TABLE composites (
  id smallint NOT NULL PRIMARY KEY,
  module varchar(3) NOT NULL,
  name varchar(100) NOT NULL,
  short_name varchar(20) NULL,
  is_selected char(1) NULL
);
GO
CREATE TABLE composite_indicators (
  composite_id smallint NOT NULL,
  module varchar(3) NOT NULL,
  indicator_number smallint NOT NULL,
  weight float NULL,
  weight_wopoa float NULL
);
GO
CREATE TABLE lookup_signal_array (
  composite_id smallint NOT NULL,
  UsePOA bit NOT NULL,
  [row] int NOT NULL,
  column_1 float NULL,
  column_2 float NULL,
  column_3 float NULL,
  column_4 float NULL,
  column_5 float NULL
);
GO
CREATE TABLE sample_indicators (
  module varchar(3) NOT NULL,
  indicator_number smallint NOT NULL,
  sample_type varchar(20) NOT NULL,
  sampling_probability float NULL,
  sample_id_prefix varchar(10) NULL
);
GO
CREATE TABLE sample_discharges (
  row_number int NOT NULL,
  module varchar(3) NULL,
  indicator_number smallint NULL,
  sample_type varchar(20) NULL,
  sample_id varchar(20) NULL
);
GO
-- ===== Views: names under which the code reads data held by another table =====
-- Hospitals shown on the website: the selected discharge hospitals, plus the CMS hospitals of the
-- selected states that no discharge hospital is linked to (their id is the CMS provider id).
CREATE VIEW web_hospitals AS
SELECT web_id, hospid, COALESCE(name, hospid) AS name, region_id
FROM discharge_hospital
WHERE selected = 'Y'
UNION ALL
SELECT 0, c.provid, c.name, c.region_id
FROM Hospitals_CMS c
WHERE c.selected = 'Y'
  AND NOT EXISTS (SELECT * FROM discharge_hospital d WHERE d.provid = c.provid);
GO
-- Older report screens read the hospital list as lookup_hospital with is_selected.
CREATE VIEW lookup_hospital AS
SELECT hospid, hospstco, name, num_discharges, selected AS is_selected, zip, region_id, provid
FROM discharge_hospital;
GO
-- ===== CrunchCMS: called by CMS_MeasureLoader after the load, with @States like MD,VA =====
-- Turns the loaded Data_Hospital_Compare rows of the CMS measures into web_data rows:
-- one row per hospital of the selected states (Strat_ID = CMS provider id, or the hospid of the
-- discharge hospital linked to it through discharge_hospital.provid), national rows US and TOP10,
-- the area mean AVG of those hospitals, benchmarks and ratings ('1' better, '2' average, '3' worse,
-- '0' not enough data). Re-running it replaces the earlier CMS rows.
CREATE PROCEDURE CrunchCMS
  @States nvarchar(1000)
AS
BEGIN
  DELETE FROM web_data WHERE MeasureCode IN (SELECT Code FROM web_measures WHERE Source = 'CMS');

  INSERT INTO web_data (MeasureCode, Strat_ID, provider_ID, observed_denominator,
      observed_rate, observed_ci_low, observed_ci_high,
      risk_adjusted_rate, risk_adj_ci_low, risk_adj_ci_high, Peer_Rating, Nat_Rating)
  SELECT d.MeasureCode, h.provid, h.provid,
      MAX(CASE WHEN d.Denominator >= 0 THEN d.Denominator END),
      MAX(CASE WHEN d.Score >= 0 THEN d.Score END),
      MAX(CASE WHEN d.Score_Low >= 0 AND d.Score_High > d.Score_Low THEN d.Score_Low END),
      MAX(CASE WHEN d.Score_Low >= 0 AND d.Score_High > d.Score_Low THEN d.Score_High END),
      MAX(CASE WHEN d.Score >= 0 THEN d.Score END),
      MAX(CASE WHEN d.Score_Low >= 0 AND d.Score_High > d.Score_Low THEN d.Score_Low END),
      MAX(CASE WHEN d.Score_Low >= 0 AND d.Score_High > d.Score_Low THEN d.Score_High END),
      '0',
      MAX(CASE WHEN m.MeasureType = 'Outcome' AND d.Compare_Cat = 1 THEN '1'
               WHEN m.MeasureType = 'Outcome' AND d.Compare_Cat = 2 THEN '2'
               WHEN m.MeasureType = 'Outcome' AND d.Compare_Cat = 3 THEN '3'
               ELSE '0' END)
  FROM Data_Hospital_Compare d
  JOIN Hospitals_CMS h ON h.provid = d.Provider_ID
  JOIN web_measures m ON m.Code = d.MeasureCode AND m.Source = 'CMS'
  WHERE ',' + @States + ',' LIKE '%,' + h.ST + ',%'
  GROUP BY d.MeasureCode, h.provid;

  INSERT INTO web_data (MeasureCode, Strat_ID, observed_rate, risk_adjusted_rate, Peer_Rating, Nat_Rating)
  SELECT d.MeasureCode, d.Provider_ID, MAX(d.Score), MAX(d.Score), 'n/a', 'n/a'
  FROM Data_Hospital_Compare d
  JOIN web_measures m ON m.Code = d.MeasureCode AND m.Source = 'CMS'
  WHERE d.Provider_ID IN ('US', 'TOP10') AND d.Score >= 0
  GROUP BY d.MeasureCode, d.Provider_ID;

  INSERT INTO web_data (MeasureCode, Strat_ID, observed_denominator, observed_rate, risk_adjusted_rate, Peer_Rating, Nat_Rating)
  SELECT MeasureCode, 'AVG', SUM(observed_denominator), AVG(risk_adjusted_rate), AVG(risk_adjusted_rate), 'n/a', 'n/a'
  FROM web_data
  WHERE provider_ID IS NOT NULL AND risk_adjusted_rate IS NOT NULL
    AND MeasureCode IN (SELECT Code FROM web_measures WHERE Source = 'CMS')
  GROUP BY MeasureCode;

  UPDATE web_data
  SET Nat_Benchmark_Rate = (SELECT MAX(b.risk_adjusted_rate) FROM web_data b
                            WHERE b.MeasureCode = web_data.MeasureCode AND b.Strat_ID = 'US'),
      Peer_Benchmark_Rate = (SELECT MAX(b.risk_adjusted_rate) FROM web_data b
                             WHERE b.MeasureCode = web_data.MeasureCode AND b.Strat_ID = 'AVG')
  WHERE provider_ID IS NOT NULL
    AND MeasureCode IN (SELECT Code FROM web_measures WHERE Source = 'CMS');

  UPDATE web_measures
  SET Nat_Benchmark = (SELECT MAX(b.risk_adjusted_rate) FROM web_data b
                       WHERE b.MeasureCode = web_measures.Code AND b.Strat_ID = 'US'),
      Peer_Benchmark = (SELECT MAX(b.risk_adjusted_rate) FROM web_data b
                        WHERE b.MeasureCode = web_measures.Code AND b.Strat_ID = 'AVG')
  WHERE Source = 'CMS';

  UPDATE web_data
  SET Peer_Rating = CASE WHEN risk_adj_ci_high < Peer_Benchmark_Rate THEN '1'
                         WHEN risk_adj_ci_low > Peer_Benchmark_Rate THEN '3'
                         ELSE '2' END
  WHERE provider_ID IS NOT NULL AND risk_adj_ci_low IS NOT NULL AND risk_adj_ci_high IS NOT NULL
    AND Peer_Benchmark_Rate IS NOT NULL
    AND MeasureCode IN (SELECT Code FROM web_measures WHERE Source = 'CMS' AND MeasureType = 'Outcome' AND BetterHighLow = 'L');

  UPDATE web_data
  SET Peer_Rating = CASE WHEN risk_adj_ci_low > Peer_Benchmark_Rate THEN '1'
                         WHEN risk_adj_ci_high < Peer_Benchmark_Rate THEN '3'
                         ELSE '2' END
  WHERE provider_ID IS NOT NULL AND risk_adj_ci_low IS NOT NULL AND risk_adj_ci_high IS NOT NULL
    AND Peer_Benchmark_Rate IS NOT NULL
    AND MeasureCode IN (SELECT Code FROM web_measures WHERE Source = 'CMS' AND MeasureType = 'Outcome' AND BetterHighLow = 'H');

  UPDATE web_data
  SET Nat_Rating = CASE WHEN Nat_Benchmark_Rate IS NULL THEN '0'
                        WHEN risk_adjusted_rate >= (SELECT MAX(t.risk_adjusted_rate) FROM web_data t
                             WHERE t.MeasureCode = web_data.MeasureCode AND t.Strat_ID = 'TOP10') THEN '1'
                        WHEN risk_adjusted_rate >= Nat_Benchmark_Rate THEN '2'
                        ELSE '3' END,
      Peer_Rating = CASE WHEN Peer_Benchmark_Rate IS NULL THEN '0'
                         WHEN risk_adjusted_rate >= (SELECT MAX(t.risk_adjusted_rate) FROM web_data t
                              WHERE t.MeasureCode = web_data.MeasureCode AND t.Strat_ID = 'TOP10') THEN '1'
                         WHEN risk_adjusted_rate >= Peer_Benchmark_Rate THEN '2'
                         ELSE '3' END
  WHERE provider_ID IS NOT NULL AND risk_adjusted_rate IS NOT NULL
    AND MeasureCode IN (SELECT Code FROM web_measures WHERE Source = 'CMS' AND MeasureType = 'Process' AND BetterHighLow = 'H');

  UPDATE web_data
  SET Nat_Rating = CASE WHEN Nat_Benchmark_Rate IS NULL THEN '0'
                        WHEN risk_adjusted_rate <= (SELECT MIN(t.risk_adjusted_rate) FROM web_data t
                             WHERE t.MeasureCode = web_data.MeasureCode AND t.Strat_ID = 'TOP10') THEN '1'
                        WHEN risk_adjusted_rate <= Nat_Benchmark_Rate THEN '2'
                        ELSE '3' END,
      Peer_Rating = CASE WHEN Peer_Benchmark_Rate IS NULL THEN '0'
                         WHEN risk_adjusted_rate <= (SELECT MIN(t.risk_adjusted_rate) FROM web_data t
                              WHERE t.MeasureCode = web_data.MeasureCode AND t.Strat_ID = 'TOP10') THEN '1'
                         WHEN risk_adjusted_rate <= Peer_Benchmark_Rate THEN '2'
                         ELSE '3' END
  WHERE provider_ID IS NOT NULL AND risk_adjusted_rate IS NOT NULL
    AND MeasureCode IN (SELECT Code FROM web_measures WHERE Source = 'CMS' AND MeasureType = 'Process' AND BetterHighLow = 'L');

  UPDATE web_data
  SET Strat_ID = (SELECT MAX(dh.hospid) FROM discharge_hospital dh WHERE dh.provid = web_data.provider_ID)
  WHERE provider_ID IS NOT NULL
    AND MeasureCode IN (SELECT Code FROM web_measures WHERE Source = 'CMS')
    AND EXISTS (SELECT * FROM discharge_hospital dh WHERE dh.provid = web_data.provider_ID);
END
GO

-- ================================ Reference rows ================================
-- Settings that the program only reads (others are inserted by the program when saved).
INSERT INTO Options (name, int_val, bool_val, string_val) VALUES
  ('Dual DB', NULL, 'N', NULL),
  ('CMS Data Version', NULL, NULL, '2012'),
  ('QUALANIX QI Data Version', NULL, NULL, '4.3'),
  ('NIS Year', NULL, NULL, '2008'),
  ('Max Reference Year', 2012, NULL, NULL),
  ('Rates Unadjusted Message', NULL, NULL, '**'),
  ('Utilization Unadjusted Message', NULL, NULL, '**');
GO
-- Input variables. database_table/database_column say where WDataLoad bulk-loads each one;
-- source CALCULATED rows are filled by the program (DRG grouper, ICD version) and not mapped.
INSERT INTO dataset_columns (target_column, database_column, database_table, database_num, target_type, is_required, expect_leading_0, paired_null_check, min_val, max_val, warn_on_decimals, source, set_nulls_to_zero, min_string_length, max_string_length, int_bytes, sort_order, description, warning_msg) VALUES
  ('Key', 'key_id', 'discharge_main', NULL, 'STRING', 'N', 'N', NULL, NULL, NULL, 'N', 'FILE', 'N', 1, 20, NULL, 10, 'Unique record identifier (kept for reference only)', NULL),
  ('Hospital ID', 'hospid', 'discharge_main', NULL, 'STRING', 'Y', 'N', NULL, NULL, NULL, 'N', 'FILE', 'N', 1, 12, NULL, 20, 'Hospital identifier', NULL),
  ('Age', 'age', 'discharge_main', NULL, 'INTEGER', 'Y', 'N', NULL, 0, 124, 'Y', 'FILE', 'N', NULL, NULL, 1, 30, 'Age in years at admission', NULL),
  ('Age in Days', 'ageday', 'discharge_main', NULL, 'INTEGER', 'N', 'N', NULL, 0, 365, 'Y', 'FILE', 'N', NULL, NULL, 2, 40, 'Age in days at admission (patients under one year)', 'Needed for the neonatal and pediatric indicators'),
  ('Sex', 'sex', 'discharge_main', NULL, 'ENUM', 'Y', 'N', NULL, 1, 2, 'N', 'FILE', 'N', NULL, NULL, NULL, 50, 'Sex of the patient', NULL),
  ('Primary Payer', 'payer', 'discharge_main', NULL, 'ENUM', 'N', 'N', NULL, 1, 6, 'N', 'FILE', 'N', NULL, NULL, NULL, 60, 'Expected primary payer', 'Payer will not be available as a stratifier'),
  ('Race', 'race', 'discharge_main', NULL, 'ENUM', 'N', 'N', NULL, 1, 6, 'N', 'FILE', 'N', NULL, NULL, NULL, 70, 'Race/ethnicity of the patient', 'Race will not be available as a stratifier'),
  ('Admission Type', 'atype', 'discharge_main', NULL, 'ENUM', 'N', 'N', NULL, 1, 6, 'N', 'FILE', 'N', NULL, NULL, NULL, 80, 'Type of admission', NULL),
  ('Admission Source', 'asource', 'discharge_main', NULL, 'ENUM', 'N', 'N', NULL, 1, 5, 'N', 'FILE', 'N', NULL, NULL, NULL, 90, 'Source of admission', NULL),
  ('Point of Origin', 'point_of_origin', 'discharge_main', NULL, 'ENUM', 'N', 'N', NULL, 1, 12, 'N', 'FILE', 'N', NULL, NULL, NULL, 100, 'Point of origin for admission (UB-04)', NULL),
  ('Discharge Disposition', 'disp', 'discharge_main', NULL, 'ENUM', 'Y', 'N', NULL, 1, 99, 'N', 'FILE', 'N', NULL, NULL, NULL, 110, 'Disposition of the patient at discharge', NULL),
  ('Length of Stay', 'los', 'discharge_main', NULL, 'INTEGER', 'N', 'N', NULL, 0, 9999, 'Y', 'FILE', 'N', NULL, NULL, 2, 120, 'Length of stay in days', 'Mean length of stay will not be available'),
  ('Discharge Year', 'year', 'discharge_main', NULL, 'INTEGER', 'Y', 'N', NULL, 1990, 2030, 'Y', 'FILE', 'N', NULL, NULL, 2, 130, 'Calendar year of discharge', NULL),
  ('Discharge Quarter', 'dqtr', 'discharge_main', NULL, 'INTEGER', 'Y', 'N', NULL, 1, 4, 'Y', 'FILE', 'N', NULL, NULL, 1, 140, 'Calendar quarter of discharge (1-4)', NULL),
  ('Patient State/County Code', 'pstco', 'discharge_main', NULL, 'STRING', 'N', 'N', NULL, NULL, NULL, 'N', 'FILE', 'N', 4, 5, NULL, 150, 'Patient state and county FIPS code (5 digits)', 'County rates and maps will not be available'),
  ('Total Charges', 'totchg', 'discharge_main', NULL, 'INTEGER', 'N', 'N', NULL, 0, NULL, 'Y', 'FILE', 'N', NULL, NULL, 4, 160, 'Total charges in whole dollars', NULL),
  ('Birth Weight Grams', 'birthweight', 'discharge_main', NULL, 'INTEGER', 'N', 'N', NULL, 0, 9999, 'Y', 'FILE', 'N', NULL, NULL, 2, 170, 'Birth weight in grams (newborns)', NULL),
  ('Days on Mech Ventilator', 'dmv', 'discharge_main', NULL, 'INTEGER', 'N', 'N', NULL, 0, 999, 'Y', 'FILE', 'N', NULL, NULL, 2, 180, 'Days on mechanical ventilation', NULL),
  ('DRG Import', 'import_cms_drg', 'discharge_main', NULL, 'INTEGER', 'N', 'N', NULL, 0, 999, 'Y', 'FILE', 'N', NULL, NULL, 2, 190, 'DRG or MS-DRG from the input file (needs MDC Import; otherwise the grouper assigns it)', NULL),
  ('MDC Import', 'import_cms_mdc', 'discharge_main', NULL, 'INTEGER', 'N', 'N', NULL, 0, 25, 'Y', 'FILE', 'N', NULL, NULL, 2, 200, 'MDC from the input file (needs DRG Import)', NULL),
  ('Custom Stratifier 1', 'custom1', 'discharge_main', NULL, 'STRING', 'N', 'N', NULL, NULL, NULL, 'N', 'FILE', 'N', 1, 20, NULL, 211, 'User-defined stratifier 1', NULL),
  ('Custom Stratifier 2', 'custom2', 'discharge_main', NULL, 'STRING', 'N', 'N', NULL, NULL, NULL, 'N', 'FILE', 'N', 1, 20, NULL, 212, 'User-defined stratifier 2', NULL),
  ('Custom Stratifier 3', 'custom3', 'discharge_main', NULL, 'STRING', 'N', 'N', NULL, NULL, NULL, 'N', 'FILE', 'N', 1, 20, NULL, 213, 'User-defined stratifier 3', NULL),
  ('Principal Diagnosis', 'code', 'discharge_diagnoses', 1, 'STRING', 'Y', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 301, 'Principal diagnosis (ICD-9-CM)', NULL),
  ('Diagnosis Code 2', 'code', 'discharge_diagnoses', 2, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 302, 'Secondary diagnosis 2 (ICD-9-CM)', NULL),
  ('Diagnosis Code 3', 'code', 'discharge_diagnoses', 3, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 303, 'Secondary diagnosis 3 (ICD-9-CM)', NULL),
  ('Diagnosis Code 4', 'code', 'discharge_diagnoses', 4, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 304, 'Secondary diagnosis 4 (ICD-9-CM)', NULL),
  ('Diagnosis Code 5', 'code', 'discharge_diagnoses', 5, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 305, 'Secondary diagnosis 5 (ICD-9-CM)', NULL),
  ('Diagnosis Code 6', 'code', 'discharge_diagnoses', 6, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 306, 'Secondary diagnosis 6 (ICD-9-CM)', NULL),
  ('Diagnosis Code 7', 'code', 'discharge_diagnoses', 7, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 307, 'Secondary diagnosis 7 (ICD-9-CM)', NULL),
  ('Diagnosis Code 8', 'code', 'discharge_diagnoses', 8, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 308, 'Secondary diagnosis 8 (ICD-9-CM)', NULL),
  ('Diagnosis Code 9', 'code', 'discharge_diagnoses', 9, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 309, 'Secondary diagnosis 9 (ICD-9-CM)', NULL),
  ('Diagnosis Code 10', 'code', 'discharge_diagnoses', 10, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 310, 'Secondary diagnosis 10 (ICD-9-CM)', NULL),
  ('Diagnosis Code 11', 'code', 'discharge_diagnoses', 11, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 311, 'Secondary diagnosis 11 (ICD-9-CM)', NULL),
  ('Diagnosis Code 12', 'code', 'discharge_diagnoses', 12, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 312, 'Secondary diagnosis 12 (ICD-9-CM)', NULL),
  ('Diagnosis Code 13', 'code', 'discharge_diagnoses', 13, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 313, 'Secondary diagnosis 13 (ICD-9-CM)', NULL),
  ('Diagnosis Code 14', 'code', 'discharge_diagnoses', 14, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 314, 'Secondary diagnosis 14 (ICD-9-CM)', NULL),
  ('Diagnosis Code 15', 'code', 'discharge_diagnoses', 15, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 315, 'Secondary diagnosis 15 (ICD-9-CM)', NULL),
  ('Diagnosis Code 16', 'code', 'discharge_diagnoses', 16, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 316, 'Secondary diagnosis 16 (ICD-9-CM)', NULL),
  ('Diagnosis Code 17', 'code', 'discharge_diagnoses', 17, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 317, 'Secondary diagnosis 17 (ICD-9-CM)', NULL),
  ('Diagnosis Code 18', 'code', 'discharge_diagnoses', 18, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 318, 'Secondary diagnosis 18 (ICD-9-CM)', NULL),
  ('Diagnosis Code 19', 'code', 'discharge_diagnoses', 19, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 319, 'Secondary diagnosis 19 (ICD-9-CM)', NULL),
  ('Diagnosis Code 20', 'code', 'discharge_diagnoses', 20, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 320, 'Secondary diagnosis 20 (ICD-9-CM)', NULL),
  ('Diagnosis Code 21', 'code', 'discharge_diagnoses', 21, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 321, 'Secondary diagnosis 21 (ICD-9-CM)', NULL),
  ('Diagnosis Code 22', 'code', 'discharge_diagnoses', 22, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 322, 'Secondary diagnosis 22 (ICD-9-CM)', NULL),
  ('Diagnosis Code 23', 'code', 'discharge_diagnoses', 23, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 323, 'Secondary diagnosis 23 (ICD-9-CM)', NULL),
  ('Diagnosis Code 24', 'code', 'discharge_diagnoses', 24, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 324, 'Secondary diagnosis 24 (ICD-9-CM)', NULL),
  ('Diagnosis Code 25', 'code', 'discharge_diagnoses', 25, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 325, 'Secondary diagnosis 25 (ICD-9-CM)', NULL),
  ('Diagnosis Code 26', 'code', 'discharge_diagnoses', 26, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 326, 'Secondary diagnosis 26 (ICD-9-CM)', NULL),
  ('Diagnosis Code 27', 'code', 'discharge_diagnoses', 27, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 327, 'Secondary diagnosis 27 (ICD-9-CM)', NULL),
  ('Diagnosis Code 28', 'code', 'discharge_diagnoses', 28, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 328, 'Secondary diagnosis 28 (ICD-9-CM)', NULL),
  ('Diagnosis Code 29', 'code', 'discharge_diagnoses', 29, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 329, 'Secondary diagnosis 29 (ICD-9-CM)', NULL),
  ('Diagnosis Code 30', 'code', 'discharge_diagnoses', 30, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 330, 'Secondary diagnosis 30 (ICD-9-CM)', NULL),
  ('Diagnosis Code 31', 'code', 'discharge_diagnoses', 31, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 331, 'Secondary diagnosis 31 (ICD-9-CM)', NULL),
  ('Diagnosis Code 32', 'code', 'discharge_diagnoses', 32, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 332, 'Secondary diagnosis 32 (ICD-9-CM)', NULL),
  ('Diagnosis Code 33', 'code', 'discharge_diagnoses', 33, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 333, 'Secondary diagnosis 33 (ICD-9-CM)', NULL),
  ('Diagnosis Code 34', 'code', 'discharge_diagnoses', 34, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 334, 'Secondary diagnosis 34 (ICD-9-CM)', NULL),
  ('Diagnosis Code 35', 'code', 'discharge_diagnoses', 35, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 335, 'Secondary diagnosis 35 (ICD-9-CM)', NULL),
  ('Present on Admission 1', 'poa', 'discharge_diagnoses', 1, 'STRING', 'N', 'N', 'Principal Diagnosis', NULL, NULL, 'N', 'FILE', 'N', 1, 1, NULL, 401, 'Present-on-admission flag of diagnosis 1 (Y/N/U/W or 1/0)', NULL),
  ('Present on Admission 2', 'poa', 'discharge_diagnoses', 2, 'STRING', 'N', 'N', 'Diagnosis Code 2', NULL, NULL, 'N', 'FILE', 'N', 1, 1, NULL, 402, 'Present-on-admission flag of diagnosis 2 (Y/N/U/W or 1/0)', NULL),
  ('Present on Admission 3', 'poa', 'discharge_diagnoses', 3, 'STRING', 'N', 'N', 'Diagnosis Code 3', NULL, NULL, 'N', 'FILE', 'N', 1, 1, NULL, 403, 'Present-on-admission flag of diagnosis 3 (Y/N/U/W or 1/0)', NULL),
  ('Present on Admission 4', 'poa', 'discharge_diagnoses', 4, 'STRING', 'N', 'N', 'Diagnosis Code 4', NULL, NULL, 'N', 'FILE', 'N', 1, 1, NULL, 404, 'Present-on-admission flag of diagnosis 4 (Y/N/U/W or 1/0)', NULL),
  ('Present on Admission 5', 'poa', 'discharge_diagnoses', 5, 'STRING', 'N', 'N', 'Diagnosis Code 5', NULL, NULL, 'N', 'FILE', 'N', 1, 1, NULL, 405, 'Present-on-admission flag of diagnosis 5 (Y/N/U/W or 1/0)', NULL),
  ('Present on Admission 6', 'poa', 'discharge_diagnoses', 6, 'STRING', 'N', 'N', 'Diagnosis Code 6', NULL, NULL, 'N', 'FILE', 'N', 1, 1, NULL, 406, 'Present-on-admission flag of diagnosis 6 (Y/N/U/W or 1/0)', NULL),
  ('Present on Admission 7', 'poa', 'discharge_diagnoses', 7, 'STRING', 'N', 'N', 'Diagnosis Code 7', NULL, NULL, 'N', 'FILE', 'N', 1, 1, NULL, 407, 'Present-on-admission flag of diagnosis 7 (Y/N/U/W or 1/0)', NULL),
  ('Present on Admission 8', 'poa', 'discharge_diagnoses', 8, 'STRING', 'N', 'N', 'Diagnosis Code 8', NULL, NULL, 'N', 'FILE', 'N', 1, 1, NULL, 408, 'Present-on-admission flag of diagnosis 8 (Y/N/U/W or 1/0)', NULL),
  ('Present on Admission 9', 'poa', 'discharge_diagnoses', 9, 'STRING', 'N', 'N', 'Diagnosis Code 9', NULL, NULL, 'N', 'FILE', 'N', 1, 1, NULL, 409, 'Present-on-admission flag of diagnosis 9 (Y/N/U/W or 1/0)', NULL),
  ('Present on Admission 10', 'poa', 'discharge_diagnoses', 10, 'STRING', 'N', 'N', 'Diagnosis Code 10', NULL, NULL, 'N', 'FILE', 'N', 1, 1, NULL, 410, 'Present-on-admission flag of diagnosis 10 (Y/N/U/W or 1/0)', NULL),
  ('Present on Admission 11', 'poa', 'discharge_diagnoses', 11, 'STRING', 'N', 'N', 'Diagnosis Code 11', NULL, NULL, 'N', 'FILE', 'N', 1, 1, NULL, 411, 'Present-on-admission flag of diagnosis 11 (Y/N/U/W or 1/0)', NULL),
  ('Present on Admission 12', 'poa', 'discharge_diagnoses', 12, 'STRING', 'N', 'N', 'Diagnosis Code 12', NULL, NULL, 'N', 'FILE', 'N', 1, 1, NULL, 412, 'Present-on-admission flag of diagnosis 12 (Y/N/U/W or 1/0)', NULL),
  ('Present on Admission 13', 'poa', 'discharge_diagnoses', 13, 'STRING', 'N', 'N', 'Diagnosis Code 13', NULL, NULL, 'N', 'FILE', 'N', 1, 1, NULL, 413, 'Present-on-admission flag of diagnosis 13 (Y/N/U/W or 1/0)', NULL),
  ('Present on Admission 14', 'poa', 'discharge_diagnoses', 14, 'STRING', 'N', 'N', 'Diagnosis Code 14', NULL, NULL, 'N', 'FILE', 'N', 1, 1, NULL, 414, 'Present-on-admission flag of diagnosis 14 (Y/N/U/W or 1/0)', NULL),
  ('Present on Admission 15', 'poa', 'discharge_diagnoses', 15, 'STRING', 'N', 'N', 'Diagnosis Code 15', NULL, NULL, 'N', 'FILE', 'N', 1, 1, NULL, 415, 'Present-on-admission flag of diagnosis 15 (Y/N/U/W or 1/0)', NULL),
  ('Present on Admission 16', 'poa', 'discharge_diagnoses', 16, 'STRING', 'N', 'N', 'Diagnosis Code 16', NULL, NULL, 'N', 'FILE', 'N', 1, 1, NULL, 416, 'Present-on-admission flag of diagnosis 16 (Y/N/U/W or 1/0)', NULL),
  ('Present on Admission 17', 'poa', 'discharge_diagnoses', 17, 'STRING', 'N', 'N', 'Diagnosis Code 17', NULL, NULL, 'N', 'FILE', 'N', 1, 1, NULL, 417, 'Present-on-admission flag of diagnosis 17 (Y/N/U/W or 1/0)', NULL),
  ('Present on Admission 18', 'poa', 'discharge_diagnoses', 18, 'STRING', 'N', 'N', 'Diagnosis Code 18', NULL, NULL, 'N', 'FILE', 'N', 1, 1, NULL, 418, 'Present-on-admission flag of diagnosis 18 (Y/N/U/W or 1/0)', NULL),
  ('Present on Admission 19', 'poa', 'discharge_diagnoses', 19, 'STRING', 'N', 'N', 'Diagnosis Code 19', NULL, NULL, 'N', 'FILE', 'N', 1, 1, NULL, 419, 'Present-on-admission flag of diagnosis 19 (Y/N/U/W or 1/0)', NULL),
  ('Present on Admission 20', 'poa', 'discharge_diagnoses', 20, 'STRING', 'N', 'N', 'Diagnosis Code 20', NULL, NULL, 'N', 'FILE', 'N', 1, 1, NULL, 420, 'Present-on-admission flag of diagnosis 20 (Y/N/U/W or 1/0)', NULL),
  ('Present on Admission 21', 'poa', 'discharge_diagnoses', 21, 'STRING', 'N', 'N', 'Diagnosis Code 21', NULL, NULL, 'N', 'FILE', 'N', 1, 1, NULL, 421, 'Present-on-admission flag of diagnosis 21 (Y/N/U/W or 1/0)', NULL),
  ('Present on Admission 22', 'poa', 'discharge_diagnoses', 22, 'STRING', 'N', 'N', 'Diagnosis Code 22', NULL, NULL, 'N', 'FILE', 'N', 1, 1, NULL, 422, 'Present-on-admission flag of diagnosis 22 (Y/N/U/W or 1/0)', NULL),
  ('Present on Admission 23', 'poa', 'discharge_diagnoses', 23, 'STRING', 'N', 'N', 'Diagnosis Code 23', NULL, NULL, 'N', 'FILE', 'N', 1, 1, NULL, 423, 'Present-on-admission flag of diagnosis 23 (Y/N/U/W or 1/0)', NULL),
  ('Present on Admission 24', 'poa', 'discharge_diagnoses', 24, 'STRING', 'N', 'N', 'Diagnosis Code 24', NULL, NULL, 'N', 'FILE', 'N', 1, 1, NULL, 424, 'Present-on-admission flag of diagnosis 24 (Y/N/U/W or 1/0)', NULL),
  ('Present on Admission 25', 'poa', 'discharge_diagnoses', 25, 'STRING', 'N', 'N', 'Diagnosis Code 25', NULL, NULL, 'N', 'FILE', 'N', 1, 1, NULL, 425, 'Present-on-admission flag of diagnosis 25 (Y/N/U/W or 1/0)', NULL),
  ('Present on Admission 26', 'poa', 'discharge_diagnoses', 26, 'STRING', 'N', 'N', 'Diagnosis Code 26', NULL, NULL, 'N', 'FILE', 'N', 1, 1, NULL, 426, 'Present-on-admission flag of diagnosis 26 (Y/N/U/W or 1/0)', NULL),
  ('Present on Admission 27', 'poa', 'discharge_diagnoses', 27, 'STRING', 'N', 'N', 'Diagnosis Code 27', NULL, NULL, 'N', 'FILE', 'N', 1, 1, NULL, 427, 'Present-on-admission flag of diagnosis 27 (Y/N/U/W or 1/0)', NULL),
  ('Present on Admission 28', 'poa', 'discharge_diagnoses', 28, 'STRING', 'N', 'N', 'Diagnosis Code 28', NULL, NULL, 'N', 'FILE', 'N', 1, 1, NULL, 428, 'Present-on-admission flag of diagnosis 28 (Y/N/U/W or 1/0)', NULL),
  ('Present on Admission 29', 'poa', 'discharge_diagnoses', 29, 'STRING', 'N', 'N', 'Diagnosis Code 29', NULL, NULL, 'N', 'FILE', 'N', 1, 1, NULL, 429, 'Present-on-admission flag of diagnosis 29 (Y/N/U/W or 1/0)', NULL),
  ('Present on Admission 30', 'poa', 'discharge_diagnoses', 30, 'STRING', 'N', 'N', 'Diagnosis Code 30', NULL, NULL, 'N', 'FILE', 'N', 1, 1, NULL, 430, 'Present-on-admission flag of diagnosis 30 (Y/N/U/W or 1/0)', NULL),
  ('Present on Admission 31', 'poa', 'discharge_diagnoses', 31, 'STRING', 'N', 'N', 'Diagnosis Code 31', NULL, NULL, 'N', 'FILE', 'N', 1, 1, NULL, 431, 'Present-on-admission flag of diagnosis 31 (Y/N/U/W or 1/0)', NULL),
  ('Present on Admission 32', 'poa', 'discharge_diagnoses', 32, 'STRING', 'N', 'N', 'Diagnosis Code 32', NULL, NULL, 'N', 'FILE', 'N', 1, 1, NULL, 432, 'Present-on-admission flag of diagnosis 32 (Y/N/U/W or 1/0)', NULL),
  ('Present on Admission 33', 'poa', 'discharge_diagnoses', 33, 'STRING', 'N', 'N', 'Diagnosis Code 33', NULL, NULL, 'N', 'FILE', 'N', 1, 1, NULL, 433, 'Present-on-admission flag of diagnosis 33 (Y/N/U/W or 1/0)', NULL),
  ('Present on Admission 34', 'poa', 'discharge_diagnoses', 34, 'STRING', 'N', 'N', 'Diagnosis Code 34', NULL, NULL, 'N', 'FILE', 'N', 1, 1, NULL, 434, 'Present-on-admission flag of diagnosis 34 (Y/N/U/W or 1/0)', NULL),
  ('Present on Admission 35', 'poa', 'discharge_diagnoses', 35, 'STRING', 'N', 'N', 'Diagnosis Code 35', NULL, NULL, 'N', 'FILE', 'N', 1, 1, NULL, 435, 'Present-on-admission flag of diagnosis 35 (Y/N/U/W or 1/0)', NULL),
  ('Principal Procedure', 'code', 'discharge_procedures', 1, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 501, 'Principal procedure (ICD-9-CM)', NULL),
  ('Procedure Code 2', 'code', 'discharge_procedures', 2, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 502, 'Secondary procedure 2 (ICD-9-CM)', NULL),
  ('Procedure Code 3', 'code', 'discharge_procedures', 3, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 503, 'Secondary procedure 3 (ICD-9-CM)', NULL),
  ('Procedure Code 4', 'code', 'discharge_procedures', 4, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 504, 'Secondary procedure 4 (ICD-9-CM)', NULL),
  ('Procedure Code 5', 'code', 'discharge_procedures', 5, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 505, 'Secondary procedure 5 (ICD-9-CM)', NULL),
  ('Procedure Code 6', 'code', 'discharge_procedures', 6, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 506, 'Secondary procedure 6 (ICD-9-CM)', NULL),
  ('Procedure Code 7', 'code', 'discharge_procedures', 7, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 507, 'Secondary procedure 7 (ICD-9-CM)', NULL),
  ('Procedure Code 8', 'code', 'discharge_procedures', 8, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 508, 'Secondary procedure 8 (ICD-9-CM)', NULL),
  ('Procedure Code 9', 'code', 'discharge_procedures', 9, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 509, 'Secondary procedure 9 (ICD-9-CM)', NULL),
  ('Procedure Code 10', 'code', 'discharge_procedures', 10, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 510, 'Secondary procedure 10 (ICD-9-CM)', NULL),
  ('Procedure Code 11', 'code', 'discharge_procedures', 11, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 511, 'Secondary procedure 11 (ICD-9-CM)', NULL),
  ('Procedure Code 12', 'code', 'discharge_procedures', 12, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 512, 'Secondary procedure 12 (ICD-9-CM)', NULL),
  ('Procedure Code 13', 'code', 'discharge_procedures', 13, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 513, 'Secondary procedure 13 (ICD-9-CM)', NULL),
  ('Procedure Code 14', 'code', 'discharge_procedures', 14, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 514, 'Secondary procedure 14 (ICD-9-CM)', NULL),
  ('Procedure Code 15', 'code', 'discharge_procedures', 15, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 515, 'Secondary procedure 15 (ICD-9-CM)', NULL),
  ('Procedure Code 16', 'code', 'discharge_procedures', 16, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 516, 'Secondary procedure 16 (ICD-9-CM)', NULL),
  ('Procedure Code 17', 'code', 'discharge_procedures', 17, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 517, 'Secondary procedure 17 (ICD-9-CM)', NULL),
  ('Procedure Code 18', 'code', 'discharge_procedures', 18, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 518, 'Secondary procedure 18 (ICD-9-CM)', NULL),
  ('Procedure Code 19', 'code', 'discharge_procedures', 19, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 519, 'Secondary procedure 19 (ICD-9-CM)', NULL),
  ('Procedure Code 20', 'code', 'discharge_procedures', 20, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 520, 'Secondary procedure 20 (ICD-9-CM)', NULL),
  ('Procedure Code 21', 'code', 'discharge_procedures', 21, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 521, 'Secondary procedure 21 (ICD-9-CM)', NULL),
  ('Procedure Code 22', 'code', 'discharge_procedures', 22, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 522, 'Secondary procedure 22 (ICD-9-CM)', NULL),
  ('Procedure Code 23', 'code', 'discharge_procedures', 23, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 523, 'Secondary procedure 23 (ICD-9-CM)', NULL),
  ('Procedure Code 24', 'code', 'discharge_procedures', 24, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 524, 'Secondary procedure 24 (ICD-9-CM)', NULL),
  ('Procedure Code 25', 'code', 'discharge_procedures', 25, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 525, 'Secondary procedure 25 (ICD-9-CM)', NULL),
  ('Procedure Code 26', 'code', 'discharge_procedures', 26, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 526, 'Secondary procedure 26 (ICD-9-CM)', NULL),
  ('Procedure Code 27', 'code', 'discharge_procedures', 27, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 527, 'Secondary procedure 27 (ICD-9-CM)', NULL),
  ('Procedure Code 28', 'code', 'discharge_procedures', 28, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 528, 'Secondary procedure 28 (ICD-9-CM)', NULL),
  ('Procedure Code 29', 'code', 'discharge_procedures', 29, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 529, 'Secondary procedure 29 (ICD-9-CM)', NULL),
  ('Procedure Code 30', 'code', 'discharge_procedures', 30, 'STRING', 'N', 'Y', NULL, NULL, NULL, 'N', 'FILE', 'N', 3, 5, NULL, 530, 'Secondary procedure 30 (ICD-9-CM)', NULL),
  ('Procedure Day 1', 'prday', 'discharge_procedures', 1, 'INTEGER', 'N', 'N', 'Principal Procedure', -99, 999, 'Y', 'FILE', 'N', NULL, NULL, 2, 601, 'Day of procedure 1 relative to admission', NULL),
  ('Procedure Day 2', 'prday', 'discharge_procedures', 2, 'INTEGER', 'N', 'N', 'Procedure Code 2', -99, 999, 'Y', 'FILE', 'N', NULL, NULL, 2, 602, 'Day of procedure 2 relative to admission', NULL),
  ('Procedure Day 3', 'prday', 'discharge_procedures', 3, 'INTEGER', 'N', 'N', 'Procedure Code 3', -99, 999, 'Y', 'FILE', 'N', NULL, NULL, 2, 603, 'Day of procedure 3 relative to admission', NULL),
  ('Procedure Day 4', 'prday', 'discharge_procedures', 4, 'INTEGER', 'N', 'N', 'Procedure Code 4', -99, 999, 'Y', 'FILE', 'N', NULL, NULL, 2, 604, 'Day of procedure 4 relative to admission', NULL),
  ('Procedure Day 5', 'prday', 'discharge_procedures', 5, 'INTEGER', 'N', 'N', 'Procedure Code 5', -99, 999, 'Y', 'FILE', 'N', NULL, NULL, 2, 605, 'Day of procedure 5 relative to admission', NULL),
  ('Procedure Day 6', 'prday', 'discharge_procedures', 6, 'INTEGER', 'N', 'N', 'Procedure Code 6', -99, 999, 'Y', 'FILE', 'N', NULL, NULL, 2, 606, 'Day of procedure 6 relative to admission', NULL),
  ('Procedure Day 7', 'prday', 'discharge_procedures', 7, 'INTEGER', 'N', 'N', 'Procedure Code 7', -99, 999, 'Y', 'FILE', 'N', NULL, NULL, 2, 607, 'Day of procedure 7 relative to admission', NULL),
  ('Procedure Day 8', 'prday', 'discharge_procedures', 8, 'INTEGER', 'N', 'N', 'Procedure Code 8', -99, 999, 'Y', 'FILE', 'N', NULL, NULL, 2, 608, 'Day of procedure 8 relative to admission', NULL),
  ('Procedure Day 9', 'prday', 'discharge_procedures', 9, 'INTEGER', 'N', 'N', 'Procedure Code 9', -99, 999, 'Y', 'FILE', 'N', NULL, NULL, 2, 609, 'Day of procedure 9 relative to admission', NULL),
  ('Procedure Day 10', 'prday', 'discharge_procedures', 10, 'INTEGER', 'N', 'N', 'Procedure Code 10', -99, 999, 'Y', 'FILE', 'N', NULL, NULL, 2, 610, 'Day of procedure 10 relative to admission', NULL),
  ('Procedure Day 11', 'prday', 'discharge_procedures', 11, 'INTEGER', 'N', 'N', 'Procedure Code 11', -99, 999, 'Y', 'FILE', 'N', NULL, NULL, 2, 611, 'Day of procedure 11 relative to admission', NULL),
  ('Procedure Day 12', 'prday', 'discharge_procedures', 12, 'INTEGER', 'N', 'N', 'Procedure Code 12', -99, 999, 'Y', 'FILE', 'N', NULL, NULL, 2, 612, 'Day of procedure 12 relative to admission', NULL),
  ('Procedure Day 13', 'prday', 'discharge_procedures', 13, 'INTEGER', 'N', 'N', 'Procedure Code 13', -99, 999, 'Y', 'FILE', 'N', NULL, NULL, 2, 613, 'Day of procedure 13 relative to admission', NULL),
  ('Procedure Day 14', 'prday', 'discharge_procedures', 14, 'INTEGER', 'N', 'N', 'Procedure Code 14', -99, 999, 'Y', 'FILE', 'N', NULL, NULL, 2, 614, 'Day of procedure 14 relative to admission', NULL),
  ('Procedure Day 15', 'prday', 'discharge_procedures', 15, 'INTEGER', 'N', 'N', 'Procedure Code 15', -99, 999, 'Y', 'FILE', 'N', NULL, NULL, 2, 615, 'Day of procedure 15 relative to admission', NULL),
  ('Procedure Day 16', 'prday', 'discharge_procedures', 16, 'INTEGER', 'N', 'N', 'Procedure Code 16', -99, 999, 'Y', 'FILE', 'N', NULL, NULL, 2, 616, 'Day of procedure 16 relative to admission', NULL),
  ('Procedure Day 17', 'prday', 'discharge_procedures', 17, 'INTEGER', 'N', 'N', 'Procedure Code 17', -99, 999, 'Y', 'FILE', 'N', NULL, NULL, 2, 617, 'Day of procedure 17 relative to admission', NULL),
  ('Procedure Day 18', 'prday', 'discharge_procedures', 18, 'INTEGER', 'N', 'N', 'Procedure Code 18', -99, 999, 'Y', 'FILE', 'N', NULL, NULL, 2, 618, 'Day of procedure 18 relative to admission', NULL),
  ('Procedure Day 19', 'prday', 'discharge_procedures', 19, 'INTEGER', 'N', 'N', 'Procedure Code 19', -99, 999, 'Y', 'FILE', 'N', NULL, NULL, 2, 619, 'Day of procedure 19 relative to admission', NULL),
  ('Procedure Day 20', 'prday', 'discharge_procedures', 20, 'INTEGER', 'N', 'N', 'Procedure Code 20', -99, 999, 'Y', 'FILE', 'N', NULL, NULL, 2, 620, 'Day of procedure 20 relative to admission', NULL),
  ('Procedure Day 21', 'prday', 'discharge_procedures', 21, 'INTEGER', 'N', 'N', 'Procedure Code 21', -99, 999, 'Y', 'FILE', 'N', NULL, NULL, 2, 621, 'Day of procedure 21 relative to admission', NULL),
  ('Procedure Day 22', 'prday', 'discharge_procedures', 22, 'INTEGER', 'N', 'N', 'Procedure Code 22', -99, 999, 'Y', 'FILE', 'N', NULL, NULL, 2, 622, 'Day of procedure 22 relative to admission', NULL),
  ('Procedure Day 23', 'prday', 'discharge_procedures', 23, 'INTEGER', 'N', 'N', 'Procedure Code 23', -99, 999, 'Y', 'FILE', 'N', NULL, NULL, 2, 623, 'Day of procedure 23 relative to admission', NULL),
  ('Procedure Day 24', 'prday', 'discharge_procedures', 24, 'INTEGER', 'N', 'N', 'Procedure Code 24', -99, 999, 'Y', 'FILE', 'N', NULL, NULL, 2, 624, 'Day of procedure 24 relative to admission', NULL),
  ('Procedure Day 25', 'prday', 'discharge_procedures', 25, 'INTEGER', 'N', 'N', 'Procedure Code 25', -99, 999, 'Y', 'FILE', 'N', NULL, NULL, 2, 625, 'Day of procedure 25 relative to admission', NULL),
  ('Procedure Day 26', 'prday', 'discharge_procedures', 26, 'INTEGER', 'N', 'N', 'Procedure Code 26', -99, 999, 'Y', 'FILE', 'N', NULL, NULL, 2, 626, 'Day of procedure 26 relative to admission', NULL),
  ('Procedure Day 27', 'prday', 'discharge_procedures', 27, 'INTEGER', 'N', 'N', 'Procedure Code 27', -99, 999, 'Y', 'FILE', 'N', NULL, NULL, 2, 627, 'Day of procedure 27 relative to admission', NULL),
  ('Procedure Day 28', 'prday', 'discharge_procedures', 28, 'INTEGER', 'N', 'N', 'Procedure Code 28', -99, 999, 'Y', 'FILE', 'N', NULL, NULL, 2, 628, 'Day of procedure 28 relative to admission', NULL),
  ('Procedure Day 29', 'prday', 'discharge_procedures', 29, 'INTEGER', 'N', 'N', 'Procedure Code 29', -99, 999, 'Y', 'FILE', 'N', NULL, NULL, 2, 629, 'Day of procedure 29 relative to admission', NULL),
  ('Procedure Day 30', 'prday', 'discharge_procedures', 30, 'INTEGER', 'N', 'N', 'Procedure Code 30', -99, 999, 'Y', 'FILE', 'N', NULL, NULL, 2, 630, 'Day of procedure 30 relative to admission', NULL),
  ('Patient ID', 'patient_id', 'discharge_patient_id', NULL, 'STRING', 'N', 'N', NULL, NULL, NULL, 'N', 'FILE', 'N', 1, 20, NULL, 700, 'Patient identifier (kept in the patient id table)', NULL),
  ('Birth Date', 'birth_date', 'discharge_patient_id', NULL, 'DATE', 'N', 'N', NULL, NULL, NULL, 'N', 'FILE', 'N', NULL, NULL, NULL, 710, 'Date of birth', NULL),
  ('Admission Date', 'admit_date', 'discharge_patient_id', NULL, 'DATE', 'N', 'N', NULL, NULL, NULL, 'N', 'FILE', 'N', NULL, NULL, NULL, 720, 'Date of admission', NULL),
  ('Discharge Date', 'discharge_date', 'discharge_patient_id', NULL, 'DATE', 'N', 'N', NULL, NULL, NULL, 'N', 'FILE', 'N', NULL, NULL, NULL, 730, 'Date of discharge', NULL),
  ('Diagnosis Related Group', 'drg', 'discharge_main', NULL, 'INTEGER', 'N', 'N', NULL, 0, 999, 'Y', 'CALCULATED', 'N', NULL, NULL, 2, 800, 'CMS DRG (assigned by the grouper or imported)', NULL),
  ('MS DRG', 'ms_drg', 'discharge_main', NULL, 'INTEGER', 'N', 'N', NULL, 0, 999, 'Y', 'CALCULATED', 'N', NULL, NULL, 2, 810, 'MS-DRG (assigned by the grouper or imported)', NULL),
  ('RATES DRG', 'rates_drg', 'discharge_main', NULL, 'INTEGER', 'N', 'N', NULL, 0, 999, 'Y', 'CALCULATED', 'N', NULL, NULL, 2, 820, 'DRG used for the rates pages (fixed grouper version)', NULL),
  ('DRG Version', 'drg_ver', 'discharge_main', NULL, 'INTEGER', 'N', 'N', NULL, 0, 99, 'Y', 'CALCULATED', 'N', NULL, NULL, 2, 830, 'Grouper version used for the DRG', NULL),
  ('Major Diagnostic Category', 'mdc', 'discharge_main', NULL, 'INTEGER', 'N', 'N', NULL, 0, 25, 'Y', 'CALCULATED', 'N', NULL, NULL, 2, 840, 'Major diagnostic category', NULL),
  ('ICD VER', 'icd_ver', 'discharge_main', NULL, 'INTEGER', 'N', 'N', NULL, 0, 99, 'Y', 'CALCULATED', 'N', NULL, NULL, 2, 850, 'ICD-9-CM version derived from the discharge year and quarter', NULL);
GO
-- Codes of the enumerated variables: 0 = missing, -1 = exclude the record, 1099 = keep the input text.
INSERT INTO dataset_values (target_column, id, description) VALUES
  ('Sex', 1, 'Male'),
  ('Sex', 2, 'Female'),
  ('Sex', 0, 'Missing'),
  ('Sex', -1, 'Exclude record from dataset'),
  ('Primary Payer', 1, 'Medicare'),
  ('Primary Payer', 2, 'Medicaid'),
  ('Primary Payer', 3, 'Private insurance'),
  ('Primary Payer', 4, 'Self-pay'),
  ('Primary Payer', 5, 'No charge'),
  ('Primary Payer', 6, 'Other'),
  ('Primary Payer', 1099, 'Other (keep input value)'),
  ('Primary Payer', 0, 'Missing'),
  ('Primary Payer', -1, 'Exclude record from dataset'),
  ('Race', 1, 'White'),
  ('Race', 2, 'Black'),
  ('Race', 3, 'Hispanic'),
  ('Race', 4, 'Asian or Pacific Islander'),
  ('Race', 5, 'Native American'),
  ('Race', 6, 'Other'),
  ('Race', 1099, 'Other (keep input value)'),
  ('Race', 0, 'Missing'),
  ('Race', -1, 'Exclude record from dataset'),
  ('Admission Type', 1, 'Emergency'),
  ('Admission Type', 2, 'Urgent'),
  ('Admission Type', 3, 'Elective'),
  ('Admission Type', 4, 'Newborn'),
  ('Admission Type', 5, 'Trauma center'),
  ('Admission Type', 6, 'Other'),
  ('Admission Type', 0, 'Missing'),
  ('Admission Type', -1, 'Exclude record from dataset'),
  ('Admission Source', 1, 'Emergency room'),
  ('Admission Source', 2, 'Another hospital'),
  ('Admission Source', 3, 'Another health facility including long-term care'),
  ('Admission Source', 4, 'Court/law enforcement'),
  ('Admission Source', 5, 'Routine, birth or other'),
  ('Admission Source', 0, 'Missing'),
  ('Admission Source', -1, 'Exclude record from dataset'),
  ('Point of Origin', 1, 'Non-health care facility point of origin (physician referral)'),
  ('Point of Origin', 2, 'Clinic'),
  ('Point of Origin', 4, 'Transfer from a hospital (different facility)'),
  ('Point of Origin', 5, 'Transfer from a skilled nursing facility or intermediate care facility'),
  ('Point of Origin', 6, 'Transfer from another health care facility'),
  ('Point of Origin', 7, 'Emergency room'),
  ('Point of Origin', 8, 'Court/law enforcement'),
  ('Point of Origin', 9, 'Information not available'),
  ('Point of Origin', 10, 'Transfer from one distinct unit of the hospital to another (D)'),
  ('Point of Origin', 11, 'Transfer from an ambulatory surgery center (E)'),
  ('Point of Origin', 12, 'Transfer from hospice (F)'),
  ('Point of Origin', 0, 'Missing'),
  ('Point of Origin', -1, 'Exclude record from dataset'),
  ('Discharge Disposition', 1, 'Routine'),
  ('Discharge Disposition', 2, 'Transfer to short-term hospital'),
  ('Discharge Disposition', 5, 'Transfer to other facility (skilled nursing, intermediate care, other)'),
  ('Discharge Disposition', 6, 'Home health care'),
  ('Discharge Disposition', 7, 'Against medical advice'),
  ('Discharge Disposition', 20, 'Died in hospital'),
  ('Discharge Disposition', 21, 'Discharged to court/law enforcement'),
  ('Discharge Disposition', 99, 'Discharged alive, destination unknown'),
  ('Discharge Disposition', 0, 'Missing'),
  ('Discharge Disposition', -1, 'Exclude record from dataset');
GO
-- Column headings the mapper matches automatically (editable under Edit mapper shortcuts).
INSERT INTO automatch_columns (column_heading, target_column) VALUES
  ('HOSPID', 'Hospital ID'),
  ('AGEDAY', 'Age in Days'),
  ('PAY1', 'Primary Payer'),
  ('ATYPE', 'Admission Type'),
  ('ASOURCE', 'Admission Source'),
  ('DISP', 'Discharge Disposition'),
  ('DISPUNIFORM', 'Discharge Disposition'),
  ('YEAR', 'Discharge Year'),
  ('DQTR', 'Discharge Quarter'),
  ('LOS', 'Length of Stay'),
  ('PSTCO', 'Patient State/County Code'),
  ('TOTCHG', 'Total Charges'),
  ('DX1', 'Principal Diagnosis'),
  ('DX2', 'Diagnosis Code 2'),
  ('DX3', 'Diagnosis Code 3'),
  ('DXPOA1', 'Present on Admission 1'),
  ('DXPOA2', 'Present on Admission 2'),
  ('PR1', 'Principal Procedure'),
  ('PR2', 'Procedure Code 2'),
  ('PRDAY1', 'Procedure Day 1'),
  ('PRDAY2', 'Procedure Day 2'),
  ('BWT', 'Birth Weight Grams');
GO
-- States and counties (map extents in decimal degrees, read by the map maker).
INSERT INTO lookup_state (fips_state, state_name, abbr) VALUES
  ('11', 'District of Columbia', 'DC'),
  ('24', 'Maryland', 'MD'),
  ('51', 'Virginia', 'VA');
GO
INSERT INTO Lookup_County (County_FIPS, State_FIPS, County_Name, [State], fips_stco, county_desc, state_long_desc, minlong, maxlong, minlat, maxlat) VALUES
  ('11001', '11', 'District of Columbia', 'DC', '11001', 'DC: District of Columbia', 'District of Columbia', -77.12, -76.91, 38.79, 39.0),
  ('24001', '24', 'Allegany County', 'MD', '24001', 'MD: Allegany County', 'Maryland', -79.07, -78.34, 39.32, 39.72),
  ('24003', '24', 'Anne Arundel County', 'MD', '24003', 'MD: Anne Arundel County', 'Maryland', -76.84, -76.39, 38.71, 39.24),
  ('24005', '24', 'Baltimore County', 'MD', '24005', 'MD: Baltimore County', 'Maryland', -76.9, -76.33, 39.19, 39.72),
  ('24021', '24', 'Frederick County', 'MD', '24021', 'MD: Frederick County', 'Maryland', -77.68, -77.1, 39.25, 39.72),
  ('24027', '24', 'Howard County', 'MD', '24027', 'MD: Howard County', 'Maryland', -77.19, -76.7, 39.1, 39.37),
  ('24031', '24', 'Montgomery County', 'MD', '24031', 'MD: Montgomery County', 'Maryland', -77.53, -76.89, 38.93, 39.35),
  ('24033', '24', 'Prince George''s County', 'MD', '24033', 'MD: Prince George''s County', 'Maryland', -77.04, -76.67, 38.54, 39.13),
  ('24510', '24', 'Baltimore city', 'MD', '24510', 'MD: Baltimore city', 'Maryland', -76.71, -76.53, 39.2, 39.37),
  ('51013', '51', 'Arlington County', 'VA', '51013', 'VA: Arlington County', 'Virginia', -77.17, -77.03, 38.83, 38.93),
  ('51059', '51', 'Fairfax County', 'VA', '51059', 'VA: Fairfax County', 'Virginia', -77.54, -77.04, 38.62, 39.06),
  ('51087', '51', 'Henrico County', 'VA', '51087', 'VA: Henrico County', 'Virginia', -77.66, -77.18, 37.37, 37.72),
  ('51107', '51', 'Loudoun County', 'VA', '51107', 'VA: Loudoun County', 'Virginia', -77.96, -77.32, 38.85, 39.33),
  ('51153', '51', 'Prince William County', 'VA', '51153', 'VA: Prince William County', 'Virginia', -77.74, -77.22, 38.52, 38.95),
  ('51510', '51', 'Alexandria city', 'VA', '51510', 'VA: Alexandria city', 'Virginia', -77.14, -77.04, 38.79, 38.85),
  ('51760', '51', 'Richmond city', 'VA', '51760', 'VA: Richmond city', 'Virginia', -77.6, -77.38, 37.45, 37.6);
GO
-- Population of each county above (2010 census), for the county rates: the all-patients category only (CATVAL 0).
INSERT INTO UT_POPCNTYCAT (STCO, CATVAL, POP) VALUES
  (11001, 0, 601723), (24001, 0, 75087), (24003, 0, 537656), (24005, 0, 805029),
  (24021, 0, 233385), (24027, 0, 287085), (24031, 0, 971777), (24033, 0, 863420),
  (24510, 0, 620961), (51013, 0, 207627), (51059, 0, 1081726), (51087, 0, 306935),
  (51107, 0, 312311), (51153, 0, 402002), (51510, 0, 139966), (51760, 0, 204214);
GO
-- Hospital service and referral areas for a few ZIP codes (sample rows), and cost-to-charge ratios.
INSERT INTO lookup_HRR (HRRnum, HRRcity, HRRstate) VALUES
  (110, 'Washington', 'DC'),
  (221, 'Baltimore', 'MD'),
  (223, 'Takoma Park', 'MD'),
  (427, 'Arlington', 'VA'),
  (437, 'Richmond', 'VA');
GO
INSERT INTO lookup_HSA (HSANUM, HSACITY, HSASTATE) VALUES
  (9001, 'Washington', 'DC'),
  (21001, 'Annapolis', 'MD'),
  (21002, 'Baltimore', 'MD'),
  (21004, 'Bethesda', 'MD'),
  (21015, 'Rockville', 'MD'),
  (47002, 'Arlington', 'VA'),
  (47020, 'Falls Church', 'VA'),
  (47060, 'Richmond', 'VA');
GO
INSERT INTO ZipcodeAtlas (Zipcode, HSAnum, HRRnum) VALUES
  ('20010', 9001, 110),
  ('20814', 21004, 223),
  ('20850', 21015, 223),
  ('21201', 21002, 221),
  ('21287', 21002, 221),
  ('21401', 21001, 221),
  ('22042', 47020, 427),
  ('22201', 47002, 427),
  ('23219', 47060, 437),
  ('23298', 47060, 437);
GO
INSERT INTO C2C_ratio (provid, [Year], C2C_ratio) VALUES
  ('090004', 2010, 0.3012),
  ('210009', 2009, 0.7921),
  ('210009', 2010, 0.7844),
  ('210022', 2010, 0.8215),
  ('490032', 2009, 0.3196),
  ('490032', 2010, 0.3105),
  ('490063', 2010, 0.2843);
GO
-- Website topics (one-letter codes; subtopics 'X.n'; area map topics 'MAPS.n'), measures and their placement.
INSERT INTO web_topics (Code, Name, Title, Method, Seq, selected) VALUES
  ('A', 'Heart Conditions', 'Care and results for patients with heart attack, heart failure and heart procedures', 'Hospitals are compared with the national rate and with the mean of the hospitals in this report.', 1, 'Y'),
  ('A.1', 'Heart Attack', 'Heart attack care and results', 'Process, outcome and mortality measures for heart attack patients.', 1, 'Y'),
  ('A.2', 'Heart Failure', 'Heart failure care and results', 'Process, outcome and mortality measures for heart failure patients.', 2, 'Y'),
  ('A.3', 'Heart Procedures', 'Number of heart procedures', 'Number of percutaneous coronary interventions performed.', 3, 'Y'),
  ('B', 'Pneumonia', 'Care and results for patients with pneumonia', 'Hospitals are compared with the national rate and with the mean of the hospitals in this report.', 2, 'Y'),
  ('B.1', 'Pneumonia', 'Pneumonia care and results', 'Process, outcome and mortality measures for pneumonia patients.', 4, 'Y'),
  ('C', 'Patient Safety', 'Complications and safety of care', 'Risk-adjusted rates of complications that may be preventable.', 3, 'Y'),
  ('C.1', 'Complications of Care', 'Complications during the hospital stay', 'Risk-adjusted patient safety indicators.', 5, 'Y'),
  ('C.2', 'Composite Measures', 'Combined measures', 'Weighted combinations of several indicators (ratio to the expected value).', 6, 'Y'),
  ('MAPS', 'Avoidable Stays', 'Maps of potentially avoidable hospital stays', 'County rates per 100,000 population.', 9, 'Y'),
  ('MAPS.1', 'Avoidable Hospital Stays', 'Potentially avoidable hospital stays by county', 'Admissions for conditions where good outpatient care can often prevent the need for hospitalization.', 7, 'Y');
GO
INSERT INTO web_measures (Code, MeasureType, Source, WebName, ClinicalTitle, Method, [Desc], NQF, Scale_By, Scale_Target, Rate_Label, BetterHighLow, RA_Method, Imported, Nat_Benchmark) VALUES
  ('30DAY_MORT_HA', 'Outcome', 'CMS', 'Heart attack 30-day death rate', 'Acute myocardial infarction 30-day mortality rate', 'Data published by CMS, loaded from its downloadable database.', 'Risk-standardized percent of heart attack patients who died within 30 days of admission.', 'Y', 100, 'Discharges', 'TBD', 'L', 'yes', 'N', NULL),
  ('30DAY_READM_HA', 'Outcome', 'CMS', 'Heart attack 30-day readmission rate', 'Acute myocardial infarction 30-day readmission rate', 'Data published by CMS, loaded from its downloadable database.', 'Risk-standardized percent of heart attack patients readmitted within 30 days of discharge.', 'Y', 100, 'Discharges', 'TBD', 'L', 'yes', 'N', NULL),
  ('AMI-2', 'Process', 'CMS', 'Aspirin at discharge for heart attack', 'Aspirin prescribed at discharge', 'Data published by CMS, loaded from its downloadable database.', 'Percent of heart attack patients given aspirin at discharge.', 'Y', 100, 'Discharges', 'TBD', 'H', 'no', 'N', NULL),
  ('30DAY_MORT_HF', 'Outcome', 'CMS', 'Heart failure 30-day death rate', 'Heart failure 30-day mortality rate', 'Data published by CMS, loaded from its downloadable database.', 'Risk-standardized percent of heart failure patients who died within 30 days of admission.', 'Y', 100, 'Discharges', 'TBD', 'L', 'yes', 'N', NULL),
  ('30DAY_READM_HF', 'Outcome', 'CMS', 'Heart failure 30-day readmission rate', 'Heart failure 30-day readmission rate', 'Data published by CMS, loaded from its downloadable database.', 'Risk-standardized percent of heart failure patients readmitted within 30 days of discharge.', 'Y', 100, 'Discharges', 'TBD', 'L', 'yes', 'N', NULL),
  ('HF-2', 'Process', 'CMS', 'Heart pumping function checked for heart failure', 'Evaluation of left ventricular systolic function', 'Data published by CMS, loaded from its downloadable database.', 'Percent of heart failure patients whose heart function was evaluated.', 'Y', 100, 'Discharges', 'TBD', 'H', 'no', 'N', NULL),
  ('30DAY_MORT_Pn', 'Outcome', 'CMS', 'Pneumonia 30-day death rate', 'Pneumonia 30-day mortality rate', 'Data published by CMS, loaded from its downloadable database.', 'Risk-standardized percent of pneumonia patients who died within 30 days of admission.', 'Y', 100, 'Discharges', 'TBD', 'L', 'yes', 'N', NULL),
  ('30DAY_READM_Pn', 'Outcome', 'CMS', 'Pneumonia 30-day readmission rate', 'Pneumonia 30-day readmission rate', 'Data published by CMS, loaded from its downloadable database.', 'Risk-standardized percent of pneumonia patients readmitted within 30 days of discharge.', 'Y', 100, 'Discharges', 'TBD', 'L', 'yes', 'N', NULL),
  ('PN-6', 'Process', 'CMS', 'Right first antibiotic for pneumonia', 'Initial antibiotic selection for community-acquired pneumonia', 'Data published by CMS, loaded from its downloadable database.', 'Percent of pneumonia patients given the most appropriate initial antibiotic.', 'Y', 100, 'Discharges', 'TBD', 'H', 'no', 'N', NULL),
  ('IQI15', 'QIprovider', 'QUALANIX', 'Heart attack death rate', 'Acute myocardial infarction (AMI) mortality rate (IQI 15)', 'Rates computed by the quality indicator software from the discharge data.', 'In-hospital deaths per 100 heart attack discharges, risk-adjusted.', 'Y', 100, 'Discharges', 'TBD', 'L', 'yes', 'N', 0.0603),
  ('IQI16', 'QIprovider', 'QUALANIX', 'Heart failure death rate', 'Heart failure mortality rate (IQI 16)', 'Rates computed by the quality indicator software from the discharge data.', 'In-hospital deaths per 100 heart failure discharges, risk-adjusted.', 'Y', 100, 'Discharges', 'TBD', 'L', 'yes', 'N', 0.0331),
  ('IQI20', 'QIprovider', 'QUALANIX', 'Pneumonia death rate', 'Pneumonia mortality rate (IQI 20)', 'Rates computed by the quality indicator software from the discharge data.', 'In-hospital deaths per 100 pneumonia discharges, risk-adjusted.', 'Y', 100, 'Discharges', 'TBD', 'L', 'yes', 'N', 0.0383),
  ('IQI6', 'QIvolume', 'QUALANIX', 'Number of angioplasty procedures', 'Percutaneous coronary intervention (PCI) volume (IQI 6)', 'Rates computed by the quality indicator software from the discharge data.', 'Number of PCI procedures performed at the hospital.', 'N', 1, 'Discharges', 'TBD', 'H', 'no', 'N', NULL),
  ('PSI12', 'QIprovider', 'QUALANIX', 'Blood clots after surgery', 'Perioperative pulmonary embolism or deep vein thrombosis rate (PSI 12)', 'Rates computed by the quality indicator software from the discharge data.', 'Blood clots in the lungs or legs per 1,000 surgical discharges, risk-adjusted.', 'Y', 1000, 'Discharges', 'TBD', 'L', 'yes', 'N', 0.0047),
  ('PSI15', 'QIprovider', 'QUALANIX', 'Accidental cuts and tears', 'Accidental puncture or laceration rate (PSI 15)', 'Rates computed by the quality indicator software from the discharge data.', 'Accidental cuts and tears during procedures per 1,000 discharges, risk-adjusted.', 'Y', 1000, 'Discharges', 'TBD', 'L', 'yes', 'N', 0.0021),
  ('IQI91', 'QIcomposite', 'QUALANIX', 'Deaths for selected conditions', 'Mortality for selected conditions composite (IQI 91)', 'Rates computed by the quality indicator software from the discharge data.', 'Combined in-hospital mortality for selected conditions, as a ratio to the expected value.', 'Y', -2, 'Discharges', 'TBD', 'L', 'yes', 'N', 1.0),
  ('PSI90', 'QIcomposite', 'QUALANIX', 'Patient safety composite', 'Patient safety for selected indicators composite (PSI 90)', 'Rates computed by the quality indicator software from the discharge data.', 'Combined patient safety indicators, as a ratio to the expected value.', 'Y', -2, 'Discharges', 'TBD', 'L', 'yes', 'N', 1.0),
  ('PQI1', 'QIarea', 'QUALANIX', 'Diabetes short-term complications admissions', 'Diabetes short-term complications admission rate (PQI 1)', 'Rates computed by the quality indicator software from the discharge data.', 'Admissions for short-term complications of diabetes per 100,000 adults.', 'Y', 100000, 'Area', 'adults age 18 and over', 'L', 'yes', 'N', NULL),
  ('PQI5', 'QIarea', 'QUALANIX', 'COPD or asthma admissions in older adults', 'COPD or asthma in older adults admission rate (PQI 5)', 'Rates computed by the quality indicator software from the discharge data.', 'Admissions for COPD or asthma per 100,000 adults age 40 and over.', 'Y', 100000, 'Area', 'adults age 40 and over', 'L', 'yes', 'N', NULL),
  ('PQI8', 'QIarea', 'QUALANIX', 'Heart failure admissions', 'Heart failure admission rate (PQI 8)', 'Rates computed by the quality indicator software from the discharge data.', 'Admissions for heart failure per 100,000 adults.', 'Y', 100000, 'Area', 'adults age 18 and over', 'L', 'yes', 'N', NULL),
  ('PQI90', 'QIarea', 'QUALANIX', 'All potentially avoidable admissions', 'Prevention quality overall composite (PQI 90)', 'Rates computed by the quality indicator software from the discharge data.', 'Admissions for all prevention quality conditions per 100,000 adults.', 'N', 100000, 'Area', 'adults age 18 and over', 'L', 'yes', 'N', NULL);
GO
INSERT INTO web_topic_measures (T_Code, M_Code, Seq, selected) VALUES
  ('A.1', '30DAY_MORT_HA', 1, 'N'),
  ('A.1', '30DAY_READM_HA', 2, 'N'),
  ('A.1', 'AMI-2', 3, 'N'),
  ('A.1', 'IQI15', 4, 'N'),
  ('A.2', '30DAY_MORT_HF', 1, 'N'),
  ('A.2', '30DAY_READM_HF', 2, 'N'),
  ('A.2', 'HF-2', 3, 'N'),
  ('A.2', 'IQI16', 4, 'N'),
  ('A.3', 'IQI6', 1, 'N'),
  ('B.1', '30DAY_MORT_Pn', 1, 'N'),
  ('B.1', '30DAY_READM_Pn', 2, 'N'),
  ('B.1', 'PN-6', 3, 'N'),
  ('B.1', 'IQI20', 4, 'N'),
  ('C.1', 'PSI12', 1, 'N'),
  ('C.1', 'PSI15', 2, 'N'),
  ('C.2', 'IQI91', 1, 'N'),
  ('C.2', 'PSI90', 2, 'N'),
  ('MAPS.1', 'PQI1', 1, 'N'),
  ('MAPS.1', 'PQI5', 2, 'N'),
  ('MAPS.1', 'PQI8', 3, 'N'),
  ('MAPS.1', 'PQI90', 4, 'N');
GO
-- Indicator modules and indicators for the patient-level report and the export (colname = flag column of discharge_main).
INSERT INTO modules (module, description) VALUES
  ('IQI', 'Inpatient Quality Indicators'),
  ('PQI', 'Prevention Quality Indicators'),
  ('PSI', 'Patient Safety Indicators');
GO
INSERT INTO indicators (id, module, indicator_number, parent_indicator, name, description, NQF, target, colname, summary_table, summarize_num, summarize_den, risk_adjust_discharge, risk_adjust_pop, is_composite, is_selected, is_visible, has_rates, risk_adj_method, denominator_target, total_numerator, total_denominator) VALUES
  (1, 'IQI', 6, NULL, 'Percutaneous Coronary Intervention (PCI) Volume', 'Number of discharges with a PCI procedure.', 'N', 'Provider', 'IQI6', 'sum_provider_numerator', 'Y', 'N', 'N', 'N', 'N', 'Y', 'Y', 'Y', 'obsv', 'Discharges', NULL, NULL),
  (2, 'IQI', 15, NULL, 'Acute Myocardial Infarction (AMI) Mortality Rate', 'In-hospital deaths per 1,000 discharges with a principal diagnosis of AMI.', 'Y', 'Provider', 'IQI15', 'sum_provider_numerator', 'Y', 'Y', 'Y', 'N', 'N', 'Y', 'Y', 'Y', 'mcmc', 'Discharges', NULL, NULL),
  (3, 'IQI', 16, NULL, 'Heart Failure Mortality Rate', 'In-hospital deaths per 1,000 discharges with a principal diagnosis of heart failure.', 'Y', 'Provider', 'IQI16', 'sum_provider_numerator', 'Y', 'Y', 'Y', 'N', 'N', 'Y', 'Y', 'Y', 'mcmc', 'Discharges', NULL, NULL),
  (4, 'IQI', 20, NULL, 'Pneumonia Mortality Rate', 'In-hospital deaths per 1,000 discharges with a principal diagnosis of pneumonia.', 'Y', 'Provider', 'IQI20', 'sum_provider_numerator', 'Y', 'Y', 'Y', 'N', 'N', 'Y', 'Y', 'Y', 'mcmc', 'Discharges', NULL, NULL),
  (5, 'PSI', 12, NULL, 'Perioperative Pulmonary Embolism or Deep Vein Thrombosis Rate', 'Cases of PE or DVT per 1,000 surgical discharges.', 'Y', 'Provider', 'PSI12', 'sum_provider_numerator', 'Y', 'Y', 'Y', 'N', 'N', 'Y', 'Y', 'Y', 'mcmc', 'Discharges', NULL, NULL),
  (6, 'PSI', 15, NULL, 'Accidental Puncture or Laceration Rate', 'Cases of accidental puncture or laceration per 1,000 discharges.', 'Y', 'Provider', 'PSI15', 'sum_provider_numerator', 'Y', 'Y', 'Y', 'N', 'N', 'Y', 'Y', 'Y', 'mcmc', 'Discharges', NULL, NULL),
  (7, 'PQI', 1, NULL, 'Diabetes Short-Term Complications Admission Rate', 'Admissions for short-term complications of diabetes per 100,000 population.', 'Y', 'Area', 'PQI1', 'sum_area_numerator', 'Y', 'N', 'N', 'Y', 'N', 'Y', 'Y', 'Y', 'obsv', 'Population', NULL, NULL),
  (8, 'PQI', 5, NULL, 'COPD or Asthma in Older Adults Admission Rate', 'Admissions for COPD or asthma per 100,000 population age 40 and over.', 'Y', 'Area', 'PQI5', 'sum_area_numerator', 'Y', 'N', 'N', 'Y', 'N', 'Y', 'Y', 'Y', 'obsv', 'Population', NULL, NULL),
  (9, 'PQI', 8, NULL, 'Heart Failure Admission Rate', 'Admissions for heart failure per 100,000 population.', 'Y', 'Area', 'PQI8', 'sum_area_numerator', 'Y', 'N', 'N', 'Y', 'N', 'Y', 'Y', 'Y', 'obsv', 'Population', NULL, NULL),
  (10, 'PQI', 90, NULL, 'Prevention Quality Overall Composite', 'Admissions for any of the overall prevention quality conditions per 100,000 population.', 'N', 'Area', 'PQI90', 'sum_area_numerator', 'Y', 'N', 'N', 'Y', 'Y', 'Y', 'Y', 'Y', 'obsv', 'Population', NULL, NULL);
GO
-- Comorbidity bits in discharge_main.comorb_flag1/2 (exported by WSaveData as 0/1 columns).
INSERT INTO comorbidities (id, name, discharge_var, mask, visible) VALUES
  (1, 'CHF', 'comorb_flag1', 1, 'Y'),
  (2, 'VALVE', 'comorb_flag1', 2, 'Y'),
  (3, 'PULMCIRC', 'comorb_flag1', 4, 'Y'),
  (4, 'PERIVASC', 'comorb_flag1', 8, 'Y'),
  (5, 'HTN_C', 'comorb_flag1', 16, 'Y'),
  (6, 'PARA', 'comorb_flag1', 32, 'Y'),
  (7, 'NEURO', 'comorb_flag1', 64, 'Y'),
  (8, 'CHRNLUNG', 'comorb_flag1', 128, 'Y'),
  (9, 'DM', 'comorb_flag1', 256, 'Y'),
  (10, 'DMCX', 'comorb_flag1', 512, 'Y'),
  (11, 'HYPOTHY', 'comorb_flag1', 1024, 'Y'),
  (12, 'RENLFAIL', 'comorb_flag1', 2048, 'Y'),
  (13, 'LIVER', 'comorb_flag1', 4096, 'Y'),
  (14, 'ULCER', 'comorb_flag1', 8192, 'Y'),
  (15, 'AIDS', 'comorb_flag1', 16384, 'Y'),
  (16, 'LYMPH', 'comorb_flag2', 1, 'Y'),
  (17, 'METS', 'comorb_flag2', 2, 'Y'),
  (18, 'TUMOR', 'comorb_flag2', 4, 'Y'),
  (19, 'ARTH', 'comorb_flag2', 8, 'Y'),
  (20, 'COAG', 'comorb_flag2', 16, 'Y'),
  (21, 'OBESE', 'comorb_flag2', 32, 'Y'),
  (22, 'WGHTLOSS', 'comorb_flag2', 64, 'Y'),
  (23, 'LYTES', 'comorb_flag2', 128, 'Y'),
  (24, 'BLDLOSS', 'comorb_flag2', 256, 'Y'),
  (25, 'ANEMDEF', 'comorb_flag2', 512, 'Y'),
  (26, 'ALCOHOL', 'comorb_flag2', 1024, 'Y'),
  (27, 'DRUG', 'comorb_flag2', 2048, 'Y'),
  (28, 'PSYCH', 'comorb_flag2', 4096, 'Y'),
  (29, 'DEPRESS', 'comorb_flag2', 8192, 'Y');
GO
