-- 器件主档所用的表（MariaDB 代替 SQL Server）
DROP DATABASE IF EXISTS dbo;
CREATE DATABASE dbo CHARACTER SET utf8mb4;
USE dbo;

CREATE TABLE sys_part
(
    part_id int AUTO_INCREMENT PRIMARY KEY,
    part_no varchar(50) NOT NULL,
    part_spec varchar(200),
    part_location varchar(50),
    part_type varchar(50),
    model_id varchar(50),
    label_file varchar(200),
    label_type varchar(50),
    erp_part_no varchar(50),
    rule_set varchar(50),
    uom varchar(20),
    route_id varchar(50),
    locate_id varchar(50),
    upc_code varchar(50),
    ucc_code varchar(50),
    ean_code varchar(50),
    burnin_time varchar(20),
    version varchar(20),
    cust_part_no varchar(50),
    vendor_part_no varchar(50),
    mfger_part_no varchar(50),
    subboard_qty varchar(20),
    split_flag varchar(10),
    batch_control varchar(10),
    min_pack_qty decimal(18,4),
    min_stock_qty decimal(18,4),
    max_stock_qty decimal(18,4),
    indate_flag varchar(10),
    indate varchar(20),
    sampling_plan_id varchar(50),
    over_request varchar(20),
    default_box_qty decimal(18,4),
    default_reel_qty decimal(18,4),
    default_set_qty decimal(18,4),
    enabled char(1) NOT NULL DEFAULT 'Y'
);

CREATE TABLE sys_model
(
    model_id int PRIMARY KEY,
    model_name varchar(50)
);

CREATE TABLE sys_route
(
    route_id int PRIMARY KEY,
    route_name varchar(50),
    enabled char(1) NOT NULL DEFAULT 'Y'
);

CREATE TABLE sys_locate
(
    locate_id int PRIMARY KEY,
    locate_name varchar(50),
    enabled char(1) NOT NULL DEFAULT 'Y'
);

CREATE TABLE sys_enum
(
    enum_type varchar(50),
    enum_value varchar(100)
);
