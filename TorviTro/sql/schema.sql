-- TorviTro tables (MySQL/MariaDB). The framework's tb_sys_* tables are created by their DAOs;
-- these are the tables the program's screens, the home page and NorraNor read and write.
-- Columns are the ones the DAOs name (TorviTro/src/TableControls/Basics/Dao).

-- 集包明细 / 分拣统计 / 网点统计
CREATE TABLE IF NOT EXISTS tt_jt_package_result (
  id INT NOT NULL AUTO_INCREMENT,
  packageCode VARCHAR(64) NULL,
  billCode VARCHAR(64) NULL,
  status VARCHAR(16) NULL,
  weight VARCHAR(32) NULL,
  minovioMode VARCHAR(32) NULL,
  siteCode VARCHAR(64) NULL,
  Code1 VARCHAR(32) NULL,
  Code2 VARCHAR(32) NULL,
  Code3 VARCHAR(32) NULL,
  carId VARCHAR(16) NULL,
  nextStaCode VARCHAR(64) NULL,
  recordDate DATETIME NULL DEFAULT CURRENT_TIMESTAMP,
  serverErrorReason VARCHAR(128) NULL,
  serverErrorCode INT NOT NULL DEFAULT 0,
  slotsContent VARCHAR(255) NULL,
  droppedSlot VARCHAR(16) NULL,
  platId VARCHAR(16) NULL,
  PRIMARY KEY (id),
  KEY idx_package_result_date (recordDate)
) DEFAULT CHARSET=utf8;

-- 格口绑定
CREATE TABLE IF NOT EXISTS tt_jt_package_slot (
  id INT NOT NULL AUTO_INCREMENT,
  packageCode VARCHAR(64) NULL,
  slot VARCHAR(16) NULL,
  status VARCHAR(16) NULL,
  recordDate DATETIME NULL DEFAULT CURRENT_TIMESTAMP,
  PRIMARY KEY (id)
) DEFAULT CHARSET=utf8;

-- 落格记录
CREATE TABLE IF NOT EXISTS tt_jt_packet_off (
  id INT NOT NULL AUTO_INCREMENT,
  barcode VARCHAR(64) NULL,
  carId VARCHAR(16) NULL,
  platId VARCHAR(16) NULL,
  plcId VARCHAR(32) NULL,
  slotsContent VARCHAR(255) NULL,
  droppedSlot VARCHAR(16) NULL,
  packCode VARCHAR(64) NULL,
  turnNumber VARCHAR(16) NULL,
  minovioMode VARCHAR(32) NULL,
  Code1 VARCHAR(32) NULL,
  Code2 VARCHAR(32) NULL,
  Code3 VARCHAR(32) NULL,
  destValue VARCHAR(128) NULL,
  recordDate DATETIME NULL DEFAULT CURRENT_TIMESTAMP,
  PRIMARY KEY (id),
  KEY idx_packet_off_date (recordDate)
) DEFAULT CHARSET=utf8;

-- 上件记录 / 供件效率
CREATE TABLE IF NOT EXISTS tt_jt_packet_on (
  id INT NOT NULL AUTO_INCREMENT,
  platId INT NULL,
  carId VARCHAR(16) NULL,
  barcode VARCHAR(64) NULL,
  platMode VARCHAR(32) NULL,
  workerNo VARCHAR(32) NULL,
  recordDate DATETIME NULL DEFAULT CURRENT_TIMESTAMP,
  PRIMARY KEY (id),
  KEY idx_packet_on_date (recordDate)
) DEFAULT CHARSET=utf8;

-- 扫描记录 (原因 = tt_trash_slots.typeName for ErrorCode = typeId)
CREATE TABLE IF NOT EXISTS tt_jt_scanned_info (
  id INT NOT NULL AUTO_INCREMENT,
  platId VARCHAR(16) NULL,
  barcode VARCHAR(64) NULL,
  Code1 VARCHAR(32) NULL,
  Code2 VARCHAR(32) NULL,
  Code3 VARCHAR(32) NULL,
  weight VARCHAR(32) NULL,
  workerNo VARCHAR(32) NULL,
  sortInfoMode VARCHAR(32) NULL,
  ErrorCode VARCHAR(16) NULL,
  recordDate DATETIME NULL DEFAULT CURRENT_TIMESTAMP,
  PRIMARY KEY (id),
  KEY idx_scanned_info_date (recordDate)
) DEFAULT CHARSET=utf8;

-- 打包记录
CREATE TABLE IF NOT EXISTS tt_jt_slot_operate (
  id INT NOT NULL AUTO_INCREMENT,
  slot VARCHAR(16) NULL,
  package VARCHAR(64) NULL,
  type VARCHAR(32) NULL,
  recordDate DATETIME NULL DEFAULT CURRENT_TIMESTAMP,
  PRIMARY KEY (id)
) DEFAULT CHARSET=utf8;

-- 到港方案
CREATE TABLE IF NOT EXISTS tt_jt_plan_arrival (
  id INT NOT NULL AUTO_INCREMENT,
  slotId VARCHAR(16) NULL,
  Code1 VARCHAR(32) NULL,
  Code2 VARCHAR(32) NULL,
  Code3 VARCHAR(32) NULL,
  nextstaname VARCHAR(128) NULL,
  nextstacode VARCHAR(64) NULL,
  pdaCheckCode VARCHAR(64) NULL,
  PRIMARY KEY (id)
) DEFAULT CHARSET=utf8;

-- 出港方案
CREATE TABLE IF NOT EXISTS tt_jt_plan_departure (
  id INT NOT NULL AUTO_INCREMENT,
  Code1 VARCHAR(32) NULL,
  Code2 VARCHAR(32) NULL,
  slotId VARCHAR(16) NULL,
  nextstaname VARCHAR(128) NULL,
  nextstacode VARCHAR(64) NULL,
  lastUpdateDate DATETIME NULL DEFAULT CURRENT_TIMESTAMP,
  PRIMARY KEY (id)
) DEFAULT CHARSET=utf8;

-- 拦截方案
CREATE TABLE IF NOT EXISTS tt_jt_plan_departure_intercept (
  id INT NOT NULL AUTO_INCREMENT,
  Code1 VARCHAR(32) NULL,
  Code2 VARCHAR(32) NULL,
  Code3 VARCHAR(32) NULL,
  interceptSiteName VARCHAR(128) NULL,
  recordDate DATETIME NULL DEFAULT CURRENT_TIMESTAMP,
  PRIMARY KEY (id)
) DEFAULT CHARSET=utf8;

-- 拦截条码
CREATE TABLE IF NOT EXISTS tt_jt_barcode_intercept (
  id INT NOT NULL AUTO_INCREMENT,
  barcode VARCHAR(64) NULL,
  des VARCHAR(255) NULL,
  recordDate DATETIME NULL DEFAULT CURRENT_TIMESTAMP,
  PRIMARY KEY (id)
) DEFAULT CHARSET=utf8;

-- 收容管理
CREATE TABLE IF NOT EXISTS tt_trash_slots (
  id INT NOT NULL AUTO_INCREMENT,
  slotId VARCHAR(16) NULL,
  typeId VARCHAR(16) NULL,
  typeName VARCHAR(64) NULL,
  descContent VARCHAR(255) NULL,
  PRIMARY KEY (id)
) DEFAULT CHARSET=utf8;

-- 分拣模式 (home page reads row 0; the sort server updates it on SetSortStatus)
CREATE TABLE IF NOT EXISTS tt_sorter_status (
  id INT NOT NULL AUTO_INCREMENT,
  currentMode VARCHAR(32) NULL,
  sortMode VARCHAR(32) NULL,
  PRIMARY KEY (id)
) DEFAULT CHARSET=utf8;
INSERT IGNORE INTO tt_sorter_status (id, currentMode, sortMode) VALUES (1, 'JT', 'arrival');

-- 小车/供件台/急停 faults written by NorraNor's CarStatusManage through CalraNor's DaoMonitor
CREATE TABLE IF NOT EXISTS tb_monitor_info (
  id INT NOT NULL AUTO_INCREMENT,
  monitorSource VARCHAR(64) NULL,
  monitorID VARCHAR(64) NULL,
  content VARCHAR(255) NULL,
  recordDate DATETIME NULL DEFAULT CURRENT_TIMESTAMP,
  PRIMARY KEY (id)
) DEFAULT CHARSET=utf8;
