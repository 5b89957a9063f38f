/*
 * Maps rows of the Patient table for linq2db. PatientID is the key used to look a patient up by
 * number, and it becomes the imported patient's identifier when present. AlternatePatientID
 * becomes the patient number. The two mother name columns are joined with a space, and Sex is
 * translated from single-letter codes.
 */
using LinqToDB.Mapping;
using System;

namespace EtymoticDatabase.Models
{
    [Table(Name = "Patient")]
    public class EtymoticPatient
    {
        [PrimaryKey]
        [Identity]
        [Column(Name = "OID")]
        public int Oid { get; set; }

        [Column(Name = "AlternatePatientID")]
        public string AlternatePatientId { get; set; }

        [Column(Name = "LastName")]
        public string LastName { get; set; }

        [Column(Name = "FirstName")]
        public string FirstName { get; set; }

        [Column(Name = "DateOfBirth")]
        public DateTime DateOfBirth { get; set; }

        [Column(Name = "MotherLastName")]
        public string MotherLastName { get; set; }

        [Column(Name = "MotherFirstName")]
        public string MotherFirstName { get; set; }

        [Column(Name = "Notes")]
        public string Notes { get; set; }

        [Column(Name = "PatientID")]
        public string PatientId { get; set; }

        [Column(Name = "Sex")]
        public string Sex { get; set; }

        [Column(Name = "UnNamed")]
        public bool IsUnnamed { get; set; }

        [Column(Name = "Doctor")]
        public string Physician { get; set; }
    }
}
