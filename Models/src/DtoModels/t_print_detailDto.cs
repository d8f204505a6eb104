/*
 * Holds one print-detail row as plain mutable data: each property reads and writes its own private
 * backing field with no validation, conversion or side effects, so whatever a caller assigns is
 * exactly what later readers get back. Until something sets them, the fields keep the .NET
 * defaults, 0 for each int and null for each string. The class has no behaviour of its own beyond
 * what it inherits from BaseModel.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Models.DtoModels
{
   /// <summary>
   /// Because the type is marked Serializable, binary serializers write the private fields below.
   /// Their names and types therefore become part of any stored or transmitted form, and renaming
   /// one, _imageheigth included, stops older data from deserializing into this class.
   /// </summary>
   [Serializable()]
   public class t_print_detailDto : BaseModel
   {
      
      /// <summary>
      /// Only the property of the same name writes each backing field; no other member reads or
      /// changes them.
      /// </summary>
      private int _spid;
      private int _sid;
      /// <summary>
      /// _pcode, _field, _text and _imageurl are the only reference-typed fields. They stay null
      /// until assigned, so readers must handle null as well as empty strings.
      /// </summary>
      private string _pcode;
      private int _parea;
      private string _field;
      private string _text;
      private int _fontsize;
      private int _align;
      private int _downline;
      private int _isort;
      private int _strong;
      private int _stopflag;
      private int _splitline;
      private int _spceline;
      private int _textlength;
      private int _autoline;
      private int _maxlength;
      private int _fonttype;
      private int _bnumberic;
      private int _textisort;
      private string _imageurl;
      private int _imagewidth;
      private int _imageheigth;

      /// <summary>
      /// The setter stores the value as given. Zero, negative and repeated values across rows are
      /// all accepted, because nothing here checks range or uniqueness.
      /// </summary>
      public int spid
      {
         get
         {
            return _spid;
         }
         set
         {
            _spid = value;
         }
      }

      public int sid
      {
         get
         {
            return _sid;
         }
         set
         {
            _sid = value;
         }
      }

      public string pcode
      {
         get
         {
            return _pcode;
         }
         set
         {
            _pcode = value;
         }
      }

      public int parea
      {
         get
         {
            return _parea;
         }
         set
         {
            _parea = value;
         }
      }

      public string field
      {
         get
         {
            return _field;
         }
         set
         {
            _field = value;
         }
      }

      /// <summary>
      /// The text setter keeps the whole string: it does not cut it to textlength or maxlength, and
      /// it does not consult autoline, so any length limit is applied outside this class.
      /// </summary>
      public string text
      {
         get
         {
            return _text;
         }
         set
         {
            _text = value;
         }
      }

      public int fontsize
      {
         get
         {
            return _fontsize;
         }
         set
         {
            _fontsize = value;
         }
      }

      public int align
      {
         get
         {
            return _align;
         }
         set
         {
            _align = value;
         }
      }

      public int downline
      {
         get
         {
            return _downline;
         }
         set
         {
            _downline = value;
         }
      }

      /// <summary>
      /// isort and textisort are independent ints; the class neither sorts rows nor checks that
      /// either value is unique.
      /// </summary>
      public int isort
      {
         get
         {
            return _isort;
         }
         set
         {
            _isort = value;
         }
      }

      /// <summary>
      /// strong, stopflag, splitline, spceline, autoline and bnumberic are int rather than bool, so
      /// any integer passes through unchanged, not only 0 or 1.
      /// </summary>
      public int strong
      {
         get
         {
            return _strong;
         }
         set
         {
            _strong = value;
         }
      }

      public int stopflag
      {
         get
         {
            return _stopflag;
         }
         set
         {
            _stopflag = value;
         }
      }

      public int splitline
      {
         get
         {
            return _splitline;
         }
         set
         {
            _splitline = value;
         }
      }

      public int spceline
      {
         get
         {
            return _spceline;
         }
         set
         {
            _spceline = value;
         }
      }

      public int textlength
      {
         get
         {
            return _textlength;
         }
         set
         {
            _textlength = value;
         }
      }

      public int autoline
      {
         get
         {
            return _autoline;
         }
         set
         {
            _autoline = value;
         }
      }

      public int maxlength
      {
         get
         {
            return _maxlength;
         }
         set
         {
            _maxlength = value;
         }
      }

      public int fonttype
      {
         get
         {
            return _fonttype;
         }
         set
         {
            _fonttype = value;
         }
      }

      public int bnumberic
      {
         get
         {
            return _bnumberic;
         }
         set
         {
            _bnumberic = value;
         }
      }

      public int textisort
      {
         get
         {
            return _textisort;
         }
         set
         {
            _textisort = value;
         }
      }

      public string imageurl
      {
         get
         {
            return _imageurl;
         }
         set
         {
            _imageurl = value;
         }
      }

      /// <summary>
      /// imagewidth and imageheigth are not tied to imageurl: they can hold nonzero sizes while
      /// imageurl is null, and zero or negative sizes are kept as given.
      /// </summary>
      public int imagewidth
      {
         get
         {
            return _imagewidth;
         }
         set
         {
            _imagewidth = value;
         }
      }

      public int imageheigth
      {
         get
         {
            return _imageheigth;
         }
         set
         {
            _imageheigth = value;
         }
      }
   }
}
