-- Sample database for trying and testing the program: groups, users, categories, products.
DROP DATABASE IF EXISTS cmssample;
CREATE DATABASE cmssample;
USE cmssample;
CREATE TABLE usergroups (
	group_id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
	group_name VARCHAR(50) NOT NULL
) ENGINE=InnoDB;
CREATE TABLE users (
	user_id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
	user_name VARCHAR(50) NOT NULL,
	user_password VARCHAR(50) NOT NULL,
	group_id INT NULL,
	FOREIGN KEY (group_id) REFERENCES usergroups (group_id)
) ENGINE=InnoDB;
CREATE TABLE categories (
	category_id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
	category_name VARCHAR(50) NOT NULL
) ENGINE=InnoDB;
CREATE TABLE products (
	product_id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
	product_name VARCHAR(100) NOT NULL,
	description TEXT NULL,
	price DECIMAL(10,2) NULL,
	added DATETIME NULL,
	category_id INT NOT NULL,
	FOREIGN KEY (category_id) REFERENCES categories (category_id)
) ENGINE=InnoDB;
INSERT INTO usergroups (group_name) VALUES ('Editors'), ('Readers');
INSERT INTO users (user_name, user_password, group_id) VALUES ('anna', 'secret', 1), ('ben', 'pass', 2);
INSERT INTO categories (category_name) VALUES ('Books'), ('Music');
INSERT INTO products (product_name, description, price, added, category_id) VALUES
	('Atlas', 'Maps of the world', 25.50, '2026-01-10 10:00:00', 1),
	('Songbook', NULL, 9.99, NULL, 2);
CREATE USER IF NOT EXISTS 'cms'@'%' IDENTIFIED BY 'cms';
CREATE USER IF NOT EXISTS 'cms'@'localhost' IDENTIFIED BY 'cms';
GRANT ALL ON cmssample.* TO 'cms'@'%';
GRANT ALL ON cmssample.* TO 'cms'@'localhost';
