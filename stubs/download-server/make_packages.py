#!/usr/bin/env python3
"""Stand-in for the download server's packages (see README): builds ToolA/ToolA_1.0.0.0.zip,
ToolA/ToolA_2.0.0.0.zip and ToolB/ToolB_1.0.0.0.zip beside Os_ExternalTools.xml, each holding one
text file that names the tool and version. Run it before serving this folder."""
import os
import zipfile

here = os.path.dirname(os.path.abspath(__file__))
for name, version in [("ToolA", "1.0.0.0"), ("ToolA", "2.0.0.0"), ("ToolB", "1.0.0.0")]:
    os.makedirs(os.path.join(here, name), exist_ok=True)
    with zipfile.ZipFile(os.path.join(here, name, "%s_%s.zip" % (name, version)), "w") as package:
        package.writestr(name + ".txt", "%s %s\n" % (name, version))
