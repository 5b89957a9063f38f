/*
 * Maps rows of the Patients table of an EroScan database for linq2db. PatientNumber is the number
 * the measurements refer to; Sex holds "M" or "F".
 */
using System;
using LinqToDB.Mapping;

namespace EroscanDatabase.Models
{
    [Table(Name = "Patients")]
    public class EroscanPatient
    {
        [PrimaryKey]
        [Column(Name = "PatientNumber")]
        public string PatientNumber { get; set; }

        [Column(Name = "LastName")]
        public string LastName { get; set; }

        [Column(Name = "FirstName")]
        public string FirstName { get; set; }

        [Column(Name = "DateOfBirth")]
        public DateTime? DateOfBirth { get; set; }

        [Column(Name = "Sex")]
        public string Sex { get; set; }

        [Column(Name = "Notes")]
        public string Notes { get; set; }
    }
}
