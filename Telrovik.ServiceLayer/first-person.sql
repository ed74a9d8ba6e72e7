-- The first person of a new database, with a login (the Windows user, DOMAIN\user) and the function
-- Administration (1). Values as psql variables: psql -v vorname=... -v nachname=... -v pn=... -v login=... -f first-person.sql
WITH person AS (
    INSERT INTO dbo."People" ("Vorname", "Nachname", "PN", "Geschlecht", "NotificationImmediateExcluded", "NotificationDailySummary", "Anonymised", "CreatedAt", "ModifiedAt")
    VALUES (:'vorname', :'nachname', :'pn', 0, 0, 0, false, now(), now())
    RETURNING "Id"),
login AS (
    INSERT INTO dbo."LoginInformations" ("PersonId", "Username", "Discriminator")
    SELECT "Id", :'login', 'LoginInformation' FROM person)
INSERT INTO dbo."PersonFunctionAllocations" ("PrincipalId", "Permission", "Number")
SELECT "Id", 1, 1 FROM person;
